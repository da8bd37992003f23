using UnityEngine;

/// <summary>
/// The guild's prefabs: its pages' list rows, the cell of a recommended guild (a prefab of its own, as the page
/// instantiates it into its grid) and the toggles that hand themselves to a dialog.
/// </summary>
public static partial class GamePrefabs
{
	static void RegisterGuild()
	{
		Part<GuildUI>(ui =>
		{
			NoGuildPage noGuild = ui._noGuildPage;
			noGuild._recommandListGrid.maxPerLine = 3;
			noGuild._recommandCellPrefab = OwnPrefab<GuildSummaryCell>(noGuild._recommandCellPrefab.gameObject).transform;
			Template<GuildSummaryCell>(noGuild._requestScrollView.itemPrefab);
			// The guild page's list: its row a member or a join request, its two buttons handing themselves to OnClick_ListButton.
			MyGuildPage page = ui._myGuildPage;
			Template<GuildMemberCell>(page._scrollView.itemPrefab);
			foreach (UIButton button in new[] { page._memberListButton, page._requestListButton })
			{
				EventDelegate onClick = new EventDelegate(page, "OnClick_ListButton");
				onClick.parameters[0].obj = button;
				button.onClick.Add(onClick);
			}
		});
		Part<GuildBuffUI>(ui => Template<GuildBuffCell>(ui._scrollView.itemPrefab));
		Part<GuildInfoUI>(ui => Template<GuildInfoMemberCell>(ui._scrollView.itemPrefab));
		Part<GuildChangeJoinTypeUI>(ui => Toggles(ui, ui._instatToggle, ui._requestToggle));
		Part<GuildChangeGradeUI>(ui => Toggles(ui, ui._masterToggle, ui._subMasterToggle, ui._normalToggle));
	}

	/// <summary>
	/// A cell that the code instantiates into its grid and shows as it comes: a prefab of its own, built by the rule
	/// of its class (the child that filling made goes).
	/// </summary>
	static GameObject OwnPrefab<T>(GameObject filled) where T : Component
	{
		Object.DestroyImmediate(filled);
		return Resources.Load<GameObject>("Prefabs/NGUI_Prefabs/" + typeof(T).Name);
	}

	/// <summary>The dialog's toggles as one group, each handing itself to the dialog's OnToggle when it changes.</summary>
	static void Toggles(MonoBehaviour ui, params UIToggle[] toggles)
	{
		foreach (UIToggle toggle in toggles)
		{
			toggle.group = 1;
			EventDelegate onToggle = new EventDelegate(ui, "OnToggle");
			onToggle.parameters[0].obj = toggle;
			toggle.onChange.Add(onToggle);
		}
	}
}
