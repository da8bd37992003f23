// Stand-in for the Unity engine: WWW over HttpClient (http/https) and the file system (file://), polled by the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task work;
		readonly string url;
		byte[] result = new byte[0];
		string failure;
		AssetBundle bundle;
		bool bundleOpened;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			work = Task.Run(() => Fetch(url, postData, headers));
		}

		// Bundles are folders read in place: nothing is cached.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = LocalPath(url);
					if (File.Exists(path)) result = File.ReadAllBytes(path);
					else if (AssetBundle.Open(path) == null) failure = "Couldn't open file " + path;
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					string contentType = "application/x-www-form-urlencoded";
					if (headers != null)
						foreach (var h in headers)
							if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
							else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						result = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
		}

		static string LocalPath(string url)
		{
			string path = url.Substring("file://".Length);
			if (Path.DirectorySeparatorChar == '/')
				while (path.StartsWith("//")) path = path.Substring(1);
			return Uri.UnescapeDataString(path);
		}

		public bool isDone { get { return work.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 when the task completes, unlike Unity, which reports the fraction
		/// downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(result) : ""; } }
		/// <summary>
		/// Once done, this gives a new blank 2 by 2 texture whatever bytes arrived, while Unity
		/// decodes the downloaded image into the texture.
		/// </summary>
		public Texture2D texture { get { return isDone ? new Texture2D(2, 2) : null; } }

		// A file:// URL naming a bundle folder (or the folder without the extension) gives the bundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return null;
				if (!bundleOpened) { bundleOpened = true; bundle = AssetBundle.Open(LocalPath(url)); }
				return bundle;
			}
		}

		public void Dispose() { }
	}
}
