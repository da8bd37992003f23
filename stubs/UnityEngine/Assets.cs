// Stand-in for the Unity engine: Resources, AssetBundle, TextAsset and ScriptableObject read from plain folders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return Enable((ScriptableObject)Activator.CreateInstance(type, true)); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		// Awake and OnEnable, once the asset holds its data.
		internal static ScriptableObject Enable(ScriptableObject so)
		{
			foreach (string message in new[] { "Awake", "OnEnable" })
				so.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(so, null);
			return so;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object result;
	}

	// Reads a file as the asset type asked for; engine assets that are not plain data (prefabs) are not there.
	static class Assets
	{
		static readonly string[] TextExtensions = { ".txt", ".bytes", ".xml", ".csv", ".json", ".html", ".htm", ".yaml" };
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
		static readonly string[] AudioExtensions = { ".wav", ".mp3", ".ogg" };

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = base.GetSerializableMembers(objectType);
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsDefined(typeof(SerializeField), false) && !members.Contains(f)) members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				if (member is FieldInfo) { p.Readable = true; p.Writable = true; }
				return p;
			}
		}

		// A reference to another asset is written as that asset's name, found beside the file that names it.
		class AssetReference : JsonConverter
		{
			readonly string folder;
			public AssetReference(string folder) { this.folder = folder; }
			public override bool CanWrite { get { return false; } }
			public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t); }
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { }
			public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.String) return FromFile(FindBelow(folder, (string)reader.Value), t);
				reader.Skip();
				return existing;
			}
		}

		static JsonSerializerSettings Settings(string file)
		{
			return new JsonSerializerSettings
			{
				ContractResolver = new FieldResolver(),
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				Converters = { new AssetReference(Path.GetDirectoryName(file)) },
			};
		}

		internal static Object FromFile(string file, Type type)
		{
			if (file == null) return null;
			if (type == null) type = typeof(Object);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			// Images and audio come back as empty objects whose files are never read, and a
			// material asked for without a .mat file has no shader. Unity would give the imported
			// pixels, sound and material.
			Object result = null;
			Type own = ext == ".json" ? AssetClass(file, type) : null;
			if (own != null)
			{
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(own, true);
				JsonConvert.PopulateObject(File.ReadAllText(file), so, Settings(file));
				result = ScriptableObject.Enable(so);
			}
			else if (TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
				result = new TextAsset(File.ReadAllBytes(file));
			else if (type == typeof(Texture) || type == typeof(Texture2D) || (type == typeof(Object) && ImageExtensions.Contains(ext))) result = new Texture2D(2, 2);
			else if (type == typeof(Sprite)) result = new Sprite();
			else if (type == typeof(AudioClip) || (type == typeof(Object) && AudioExtensions.Contains(ext))) result = new AudioClip();
			else if (type == typeof(RuntimeAnimatorController)) result = RuntimeAnimatorController.Read(File.ReadAllText(file));
			else if (type == typeof(Material) || (type == typeof(Object) && ext == ".mat")) result = ext == ".mat" ? ReadMaterial(file) : new Material((Shader)null);
			if (result != null) result.name = name;
			return result;
		}

		// A material file names its shader and its main texture: {"shader": "Unlit/Texture", "_MainTex": "tile_plain"}.
		static Material ReadMaterial(string file)
		{
			Dictionary<string, string> props = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file));
			Material material = new Material(props.TryGetValue("shader", out string shader) ? Shader.Find(shader) : null);
			// The texture is an empty 2×2 one named after the entry, and no file is read for it.
			// Unity's material refers to the real texture asset.
			if (props.TryGetValue("_MainTex", out string texture)) material.mainTexture = new Texture2D(2, 2) { name = texture };
			return material;
		}

		// The asset's own class: the class named by a top-level "m_Script" when it fits the type asked for,
		// else the type asked for itself when that is a ScriptableObject class.
		static Type AssetClass(string file, Type asked)
		{
			string script = null;
			using (JsonTextReader reader = new JsonTextReader(File.OpenText(file)))
				if (reader.Read() && reader.TokenType == JsonToken.StartObject)
					while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
					{
						if ((string)reader.Value == "m_Script") { script = reader.ReadAsString(); break; }
						reader.Skip();
						if (reader.TokenType == JsonToken.None) break;
					}
			Type named = script == null ? null : AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(script, false)).FirstOrDefault(t => t != null);
			if (named != null && asked.IsAssignableFrom(named) && typeof(ScriptableObject).IsAssignableFrom(named) && !named.IsAbstract) return named;
			if (typeof(ScriptableObject).IsAssignableFrom(asked) && !asked.IsAbstract) return asked;
			return null;
		}

		// A file directly at folder/relative.* (case-insensitive).
		internal static string FindAt(string folder, string relative)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(relative) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(relative);
			return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
				?? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
		}

		// Any file below folder whose name (without extension) is the asset's name.
		internal static string FindBelow(string folder, string assetName)
		{
			if (!Directory.Exists(folder)) return null;
			string name = Path.GetFileName(assetName);
			string bare = Path.GetFileNameWithoutExtension(name);
			string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			return files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase))
				?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), bare, StringComparison.OrdinalIgnoreCase))
				?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
		}
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(PlayerHost.DataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return PlayerHost.Prefab(path, systemTypeInstance) ?? Assets.FromFile(Assets.FindAt(Root, path), systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object[] FindObjectsOfTypeAll(Type type) { return PlayerHost.FindAll(type, true).ToArray(); }
		/// <summary>
		/// This does nothing here. Unity frees the memory the asset holds.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// This runs the .NET garbage collector and is done at once. Unity's call unloads
		/// unreferenced assets over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { GC.Collect(); return new AsyncOperation { done = true }; }
	}

	// A bundle is a folder: at the path given, or at the path without its extension.
	public class AssetBundle : Object
	{
		readonly string folder;
		AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

		internal static AssetBundle Open(string path)
		{
			if (Directory.Exists(path)) return new AssetBundle(path);
			string bare = Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));
			return Directory.Exists(bare) ? new AssetBundle(bare) : null;
		}

		// A prefab in the bundle is the one the host registered as "bundle/name".
		public bool Contains(string name) { return Assets.FindBelow(folder, name) != null || PlayerHost.Prefab(this.name + "/" + name, typeof(GameObject)) != null; }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type) { return PlayerHost.Prefab(this.name + "/" + name, type) ?? Assets.FromFile(Assets.FindBelow(folder, name), type); }

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public Object[] LoadAllAssets(Type type)
		{
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => Assets.FromFile(f, type)).Where(o => o != null).ToArray();
		}
		/// <summary>
		/// The request holds only the first asset here. Unity's request also gives every asset of
		/// the bundle through allAssets.
		/// </summary>
		public AssetBundleRequest LoadAllAssetsAsync() { return new AssetBundleRequest { result = LoadAllAssets().FirstOrDefault(), done = true }; }
	}
}
