using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A player's input, one command a line, as Unity would hand the game its touches and keys:
///   tap Type.Method [n|name]   calls the parameterless handler on the n-th (default first) live, active instance of
///                              Type, or on the one whose object has that name, as a touch on its button does
///   type Type.field text       types the text into the UIInput that the field of the first instance holds
///   key Escape                 the key is down for one frame
///   frames N                   runs N frames
///   screen                     prints the scene, each open dialog and the active, non-empty labels under it
/// After each command the frames run until the game settles (no network access or scene change pending).
/// </summary>
public static class PlayerCommands
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

	public static void Run(TextReader input)
	{
		string line;
		while (!PlayerHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Do(line);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("Player: " + e.Message);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Player: " + e.InnerException);
			}
		}
	}

	/// <summary>Plays one command line.</summary>
	public static void Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "tap":
				Tap(words[1], words.Length > 2 ? words[2] : null);
				Settle();
				break;
			case "type":
				Type(words[1], words.Length > 2 ? words[2] : "");
				Settle();
				break;
			case "key":
				PlayerHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Settle();
				break;
			case "frames":
				for (int i = int.Parse(words[1]); i > 0 && !PlayerHost.QuitRequested; i--)
					PlayerHost.Step();
				break;
			case "screen":
				Screen();
				break;
			default:
				Console.WriteLine("Player: unknown command " + words[0]);
				break;
		}
	}

	static void Tap(string handler, string which)
	{
		int dot = handler.LastIndexOf('.');
		Component target = Find(handler.Substring(0, dot), which);
		MethodInfo method = target.GetType().GetMethod(handler.Substring(dot + 1), Members, null, System.Type.EmptyTypes, null);
		if (method == null)
			throw new ArgumentException("no parameterless " + handler);
		object result = method.Invoke(target, null);
		if (result is System.Collections.IEnumerator routine && target is MonoBehaviour behaviour)
			behaviour.StartCoroutine(routine);
	}

	static void Type(string field, string text)
	{
		int dot = field.LastIndexOf('.');
		Component target = Find(field.Substring(0, dot), null);
		FieldInfo info = target.GetType().GetField(field.Substring(dot + 1), Members);
		if (info == null)
			throw new ArgumentException("no field " + field);
		object value = info.GetValue(target);
		UIInput input = value as UIInput ?? (value as Component)?.GetComponent<UIInput>() ?? (value as GameObject)?.GetComponent<UIInput>();
		if (input == null)
			throw new ArgumentException(field + " holds no UIInput");
		input.value = text;
	}

	/// <summary>The n-th (from 1) live, active instance of the type, or the one whose object has the name.</summary>
	static Component Find(string typeName, string which)
	{
		System.Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
		if (type == null)
			throw new ArgumentException("no type " + typeName);
		Component[] found = UnityEngine.Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType).ToArray();
		Component target = which == null ? found.FirstOrDefault()
			: int.TryParse(which, out int n) ? found.ElementAtOrDefault(n - 1)
			: found.FirstOrDefault(c => c.gameObject.name == which);
		if (target == null)
			throw new ArgumentException(string.Format("no active {0} {1} of {2}", typeName, which ?? "", found.Length));
		return target;
	}

	/// <summary>The client's network path and the request it has out (none on the offline server).</summary>
	static readonly FieldInfo Transport = typeof(HttpProcessor).GetField("_request", Members);
	static readonly FieldInfo RequestOut = typeof(HttpRequest_Real).GetField("_task", Members);

	/// <summary>
	/// Runs frames while network access, a request (a background one too) or a scene change is pending, then a second
	/// more.
	/// </summary>
	public static void Settle()
	{
		for (int frame = 0, quiet = 0; quiet < 30 && frame < 30 * 120 && !PlayerHost.QuitRequested; frame++)
		{
			GameScenes.Step();
			bool busy = Application.isLoadingLevel || ns.Single<SceneManager>.Instance.IsBusy
				|| (UIManager.Instance != null && UIManager.Instance.NetworkAccess_IsOpened())
				|| (GameServer.Instance != null && Transport.GetValue(GameServer.Instance.Request) is HttpRequest_Real real
					&& RequestOut.GetValue(real) is HttpRequestData request && request.IsWaitResponse());
			quiet = busy ? 0 : quiet + 1;
		}
	}

	/// <summary>
	/// The current scene, then each open dialog (a shown wUIDialog or an active battle panel) with the name and text
	/// of each active, non-empty label whose nearest dialog it is; the interface's labels under no dialog (line
	/// messages) come last.
	/// </summary>
	static void Screen()
	{
		Console.WriteLine("scene " + PlayerHost.CurrentScene);
		UILabel[] labels = UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)).ToArray();
		foreach (Component dialog in UnityEngine.Object.FindObjectsOfType<Component>().Where(IsOpenDialog))
		{
			Console.WriteLine("dialog " + dialog.GetType().Name + (dialog is wUIDialog d ? " (" + d.ID + ")" : ""));
			foreach (UILabel label in labels.Where(l => DialogOf(l) == dialog))
				Console.WriteLine("  " + label.gameObject.name + ": " + label.text);
		}
		UILabel[] others = labels.Where(l => DialogOf(l) == null && l.GetComponentInParent<UIAnchor>() != null).ToArray();
		if (others.Length > 0)
			Console.WriteLine("other labels");
		foreach (UILabel label in others)
			Console.WriteLine("  " + label.gameObject.name + ": " + label.text);
	}

	/// <summary>A shown dialog, a shown element that stands in no other (as a scene's popup does), a battle panel.</summary>
	static bool IsOpenDialog(Component c)
	{
		if (c is wUIElement element)
			return element.IsVisible && (element is wUIDialog || element.transform.parent == null || element.transform.parent.GetComponentInParent<wUIElement>() == null);
		return c is BattleUI_Element;
	}

	static Component DialogOf(UILabel label)
	{
		for (Transform t = label.transform; t != null; t = t.parent)
		{
			Component dialog = t.gameObject.GetComponents<Component>().FirstOrDefault(IsOpenDialog);
			if (dialog != null)
				return dialog;
		}
		return null;
	}
}
