using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The prefabs as the project would hold them, registered with the host as the scenes are: every prefab that
/// UIManager or a script loads by path carries the class named like it (or the one that Classes gives), with its
/// serialized references filled; Parts adds what filling can't know (a list's row and cell templates, the entries
/// of the arrays that the code indexes, an input or a sprite where the code reads one). Art stays blank.
/// </summary>
public static partial class GamePrefabs
{
	/// <summary>Prefabs named otherwise than the class they carry.</summary>
	static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
	{
		{ "ConsolePrefab", "ConsoleUI" }, { "MenuBar", "MenuBarHandler" }, { "QuitDialog", "QuitDialogHandler" },
		{ "PostWindow", "PostUI" }, { "AchievementWindow", "AchievementUI" }, { "Chat_Window", "ChatUI" },
		{ "ShopMain", "CashShopUI" }, { "Cells", "CellController" }, { "ContentShopCells", "ContentShopCellController" },
		{ "ItemComposeUI", "ItemCompositeUI" }, { "ItemUpgradeUI", "ItemPromotionUI" }, { "ItemInfoUI", "ItemInfoResultUI" },
		{ "SetAdventureDeckUI", "TroopOrganizationUI" }, { "SelectAdvTowerUI", "SelectAdventureUI" },
		{ "UserDetailInfo_Arena", "UserDetailInfoUI_Arena" }, { "MissionAchieveUI_new", "MissionAchieveUI" },
		{ "MissionTimeItem", "MissionItemUI" }, { "SocketCollectReserveItem", "SocketCollectReserveItemUI" },
		{ "SocketDicItem", "SocketDicItemUI" }, { "GuildBattleGuardSetUI", "GuildGuardSetUI" },
		{ "ConquestBuffInfo", "ConquestBuffInfoUI" }, { "TimeEventUI", "PlayTimeEventUI" },
		{ "TimeEventButtonUI", "PlayTimeEventButtonUI" }, { "HelpWindow_Old", "HelpUI_Old" },
		{ "ColosseumDeckUI", "ColosseumDeckSettingUI" }, { "Prologue_1", "TutorialPrologue" },
		{ "DisplayUI", "DisplayInfoUI" }, { "GetItemWindow", "AcquiredItemNotification" }, { "HeroItem_Long", "HeroSlotImage_Long" },
	};

	/// <summary>Per class, what its prefab holds beyond the filled references.</summary>
	static readonly Dictionary<Type, Action<Component>> Parts = new Dictionary<Type, Action<Component>>();

	public static void Register()
	{
		PlayerHost.RegisterPrefabRule(ByClass);
		// A line message is a label that LineMessageManager fills; the touch protector a plain blocker.
		PlayerHost.RegisterPrefab("Prefabs/NGUI_Prefabs/LineMessage_Common", go => Child<UILabel>(go, "Label"));
		PlayerHost.RegisterPrefab("Prefabs/NGUI_Prefabs/LineMessage_Notice", go => Child<UILabel>(go, "Label"));
		PlayerHost.RegisterPrefab("Prefabs/NGUI_Prefabs/TouchProtector", go => go.AddComponent<BoxCollider>());

		// The hero inventory: its list's row template and the hero cell that a row makes; a hero cell lays its grade
		// stars out from a sprite.
		Part<HeroInventoryUI>(ui =>
		{
			ui._scrollView.maxPerLine = 4;
			HeroInventoryItemBagUI bag = Template<HeroInventoryItemBagUI>(ui._scrollView.itemPrefab);
			bag._itemPrefab = OwnPrefab<HeroInventoryItemUI>(bag._itemPrefab);
		});
		Part<HeroInventoryItemUI>(cell => cell._gradeBack.AddComponent<UISprite>());
		RegisterShops();
		RegisterArena();
		RegisterHeroes();
		RegisterItems();
		RegisterAdventure();
		RegisterConquest();
		RegisterAccount();
		RegisterGuild();
		RegisterSocial();
	}

	/// <summary>The prefab of a path under Prefabs/ whose name gives a class of the game: that class, filled.</summary>
	static Action<GameObject> ByClass(string path)
	{
		if (!path.StartsWith("Prefabs/"))
			return null;
		string name = path.Substring(path.LastIndexOf('/') + 1);
		Type type = typeof(UIManager).Assembly.GetType(Classes.TryGetValue(name, out string className) ? className : name);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
			return null;
		return go => Add(go, type);
	}

	/// <summary>The class on the object with its references filled and its parts.</summary>
	public static Component Add(GameObject go, Type type)
	{
		Component c = PlayerHost.AddFilled(go, type);
		AddParts(c);
		return c;
	}

	/// <summary>The parts of the object's class, on a scene object as on a prefab.</summary>
	public static void AddParts(Component c)
	{
		if (Parts.TryGetValue(c.GetType(), out Action<Component> parts))
			parts(c);
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

	static void Part<T>(Action<T> parts) where T : Component { Parts[typeof(T)] = c => parts((T)c); }

	/// <summary>A list's template: hidden, as a template is, carrying its class.</summary>
	public static T Template<T>(GameObject go) where T : Component
	{
		go.SetActive(false);
		return Add<T>(go);
	}

	/// <summary>
	/// A template that the code copies as it is (live) into a list: a prefab of its own, built by the rule of its class,
	/// in place of the child that filling made, so that only the copies show and take taps.
	/// </summary>
	public static GameObject OwnPrefab<T>(GameObject filled) where T : Component
	{
		UnityEngine.Object.DestroyImmediate(filled);
		return Resources.Load<GameObject>("Prefabs/NGUI_Prefabs/" + typeof(T).Name);
	}

	/// <summary>A reference that the prefab leaves empty for the code to set: the child that filling made goes.</summary>
	public static T Unfilled<T>(T filled) where T : Component
	{
		UnityEngine.Object.DestroyImmediate(filled.gameObject);
		return null;
	}

	/// <summary>A new child object carrying the class.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return Add<T>(child);
	}

	/// <summary>count new empty children: the places where the code puts what it makes.</summary>
	public static GameObject[] Places(GameObject parent, string name, int count)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			GameObject place = new GameObject(count > 1 ? name + i : name);
			place.transform.parent = parent.transform;
			return place;
		}).ToArray();
	}

	/// <summary>An array of count new children, each carrying the class.</summary>
	public static T[] Children<T>(GameObject parent, string name, int count) where T : Component
	{
		return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToArray();
	}

	/// <summary>
	/// A dialog's [Serializable] part: its own object under the dialog (its _gameObject), with a new child for each
	/// object or component it refers to, as the prefab holds them.
	/// </summary>
	static void Panel(object panel, GameObject dialog, string name)
	{
		GameObject root = new GameObject(name);
		root.transform.parent = dialog.transform;
		foreach (FieldInfo field in panel.GetType().GetFields())
		{
			if (field.FieldType == typeof(GameObject))
				field.SetValue(panel, field.Name == "_gameObject" ? root : Places(root, field.Name, 1)[0]);
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(panel, Add(Places(root, field.Name, 1)[0], field.FieldType));
		}
	}

	/// <summary>A new [Serializable] part of a prefab (a plain class, not a component), made as Panel makes a dialog's.</summary>
	static T Fields<T>(GameObject parent, string name) where T : new()
	{
		T part = new T();
		Panel(part, parent, name);
		return part;
	}
}
