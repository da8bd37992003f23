/*
 * Builds one clone of a template icon for each visible skill effect on a unit, and rebuilds the
 * set whenever the unit's effect list changes. SetUnit and UpdateUI both call RefreshBuffIcons,
 * which destroys the old clones through ClearIcons and adds new ones through AddBuffIcon. They
 * then copy the unit's list as a snapshot for the next comparison. Before placing each icon,
 * AddBuffIcon calls XY_offsetChanger, which writes spacing, row and column values into the buff
 * panels of the hero detail, enemy and user info panels, so these panels share layout state. Each
 * clone is given this panel so that hovering one icon can hide the other icons' tooltips.
 */
using UnityEngine;
using System.Collections.Generic;


public class BuffIconPanel : BattleUI_Element {
	/// <summary>
	/// Vertical position of the current icon row. XY_offsetChanger sets it, and the call may come
	/// from another panel.
	/// </summary>
	private float _icon_y_offset = 0;
    /// <summary>
    /// Set after a type 0 skill is placed in the hero detail panel, so the next skill of another
    /// type restarts at column 0.
    /// </summary>
    private bool heroDetailLineChanger = false;

    /// <summary>
    /// Template icon: it is hidden and is cloned once for each shown effect.
    /// </summary>
    public BuffIconUI _iconUI;
	/// <summary>
	/// Horizontal step between icons. XY_offsetChanger overwrites it with 67, -52 or 52 depending
	/// on the panel; a negative step lays icons out leftward.
	/// </summary>
	private float _icon_x_offset = 35f;
	/// <summary>
	/// Column of the next icon within its row. It is reset to 0 on each refresh and when a row
	/// wraps.
	/// </summary>
	private int _IconListCount = 0;
	/// <summary>
	/// On the user and enemy panels, an icon count above this wraps the icons to a second row.
	/// </summary>
	private int _BuffIconLineChange = 4;
    private Unit _unit;

	/// <summary>
	/// Every clone created since the last clear; ClearIcons destroys exactly these.
	/// </summary>
	public List<BuffIconInfo> _buffIconList = new List<BuffIconInfo>();
	/// <summary>
	/// Snapshot of the unit's effect list from the last refresh, compared by reference in
	/// CheckSkillEffectChange.
	/// </summary>
	List<SkillEffect> _skillEffectList = new List<SkillEffect>();


	public class BuffIconInfo {
		public int _skillId;
		public SkillInfo _skillInfo;
		public BuffIconUI _iconUI;

		public BuffIconInfo(int skillId, SkillInfo skillInfo, BuffIconUI iconUI) {
			_skillId = skillId; _skillInfo = skillInfo; _iconUI = iconUI;
		}
	}

	public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null) {
		base.PreInit(battleUI, uiId, args);
	}

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);
		_iconUI.gameObject.SetActive(false);
	}

	public override void SetActive(bool active) {
		_iconUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the icons now and stores the snapshot, so the next UpdateUI finds no change and does
	/// not rebuild them.
	/// </summary>
	public void SetUnit(Unit unit) {
        _unit = unit;
		RefreshBuffIcons(_unit._skillEffectList);
		if (_skillEffectList != null) {
			_skillEffectList.Clear();
			_skillEffectList.AddRange(_unit._skillEffectList);
		}
	}

	/// <summary>
	/// Does nothing while no unit is set or the panel is hidden; a hidden panel catches up on its
	/// first update after it is shown.
	/// </summary>
	public override void UpdateUI() {
        if (_unit == null || !gameObject.activeSelf) {
            return;
        }

		if (CheckSkillEffectChange()) {
			RefreshBuffIcons(_unit._skillEffectList);
			_skillEffectList.Clear();
			_skillEffectList.AddRange(_unit._skillEffectList);
		}
	}

	/// <summary>
	/// Reports a change when the counts differ or any position holds a different object. The same
	/// effects in a new order, [A, B] against [B, A], also count as a change.
	/// </summary>
	bool CheckSkillEffectChange() {
		if (_skillEffectList.Count != _unit._skillEffectList.Count) return true;

		int i = 0;
		foreach (SkillEffect se in _skillEffectList) {
			if (!ReferenceEquals(se, _unit._skillEffectList[i])) return true;
			i++;
		}

		return false;
	}

	/// <summary>
	/// Effects flagged _dontShowBuffIconAndFx get no icon, so a unit with only such effects ends
	/// with an empty panel.
	/// </summary>
	void RefreshBuffIcons(List<SkillEffect> skillEffectList) {
		if (skillEffectList == null) return;

		ClearIcons();

		int skillId = -1;
		SkillInfo skillInfo = null;
		_IconListCount = 0;
		foreach (SkillEffect se in skillEffectList) {
			if (se._dontShowBuffIconAndFx) continue;
			skillInfo = se.skillInfo;
			skillId = skillInfo.id;
			AddBuffIcon(skillId, skillInfo);
		}
	}

	void AddBuffIcon(int skillId, SkillInfo skillInfo) {
		HeroDetailInfoPanel _heroDetailInfoPanel = BattleUI._instance.GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;
		
		BuffIconUI skillIconUI = null;

		// Number of icons created so far, which is also the index of the new icon; it decides row
		// wrapping.
		int iconCount = _buffIconList.Count;
		XY_offsetChanger(iconCount, skillInfo);

		GameObject clone = GameObject.Instantiate(_iconUI.gameObject);
		// Assigning transform.parent keeps the world scale, so the local scale is reset to 1
		// afterwards.
		clone.transform.parent = _cachedTransform;
		clone.SetActive(true);

		skillIconUI = clone.GetComponent<BuffIconUI>();
		skillIconUI.transform.localScale = new Vector3(1f, 1f, 1f);	
		// Example on the user panel with step 52: the third icon sits at column 2, x = 104.
		skillIconUI.transform.localPosition = new Vector3(_IconListCount * _icon_x_offset, _icon_y_offset, 0f);
		_IconListCount++;

		skillIconUI._iconSp.spriteName = skillInfo.icon;

		skillIconUI.Init(_battleUI, new BuffIconUIArgs(this));
		skillIconUI.SetSkillInfo(skillInfo);

        // Every icon is tracked in _buffIconList, whether or not the detail panel is open.
        // This lets ClearIcons destroy every clone that was created.
        if(_heroDetailInfoPanel.gameObject.activeSelf == false) {
            _buffIconList.Add(new BuffIconInfo(skillId, skillInfo, skillIconUI));
        }else if (_heroDetailInfoPanel.gameObject.activeSelf == true) {
            _buffIconList.Add(new BuffIconInfo(skillId, skillInfo, skillIconUI));
        }
	}

    /// <summary>
    /// Example for a user panel while the detail panel is closed: icons 0 to 4 get columns 0 to 4
    /// at y 0. For the sixth icon, iconCount is 5 and _IconListCount is 5, both above 4, so y
    /// becomes 52 and the column resets to 0. The seventh icon then sits at column 1, y 52.
    /// </summary>
    void XY_offsetChanger(int iconCount, SkillInfo skillinfo) {
        HeroDetailInfoPanel _heroDetailInfoPanel = BattleUI._instance.GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;
        EnemyUnitInfoPanel _enemyUnitInfoPanel = BattleUI._instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as EnemyUnitInfoPanel;
        UserUnitInfoPanel _userUnitInfoPanel = BattleUI._instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UserUnitInfoPanel;


       _heroDetailInfoPanel._buffIconPanel._icon_x_offset = 67f;
       _enemyUnitInfoPanel._buffIconPanel._icon_x_offset = -52f;
       _userUnitInfoPanel._buffIconPanel._icon_x_offset = 52;

      
		// Row wrapping applies only while the hero detail panel is closed. It writes into the user
		// and enemy panels' fields, and these include this panel when this panel is one of them.
		if (iconCount > _BuffIconLineChange && _heroDetailInfoPanel.gameObject.activeSelf == false) { 
			_enemyUnitInfoPanel._buffIconPanel._icon_y_offset = 52;
			_userUnitInfoPanel._buffIconPanel._icon_y_offset = 52;

			if (_IconListCount > _BuffIconLineChange) {
				_enemyUnitInfoPanel._buffIconPanel._IconListCount = 0;
				_userUnitInfoPanel._buffIconPanel._IconListCount = 0;
			}
		} else _icon_y_offset = 0;


        // In the detail panel, type 0 skills go on the row at y 76 and other skills at y 0. The
        // first other skill after a type 0 one restarts the column, so types [0, 0, 1] are placed
        // at (0,76), (67,76) and (0,0).
        if(_heroDetailInfoPanel.gameObject.activeSelf){
            if ((int)skillinfo.type == 0) {
                _heroDetailInfoPanel._buffIconPanel._icon_y_offset = 76;
                heroDetailLineChanger = true;
            }
            else {
                _heroDetailInfoPanel._buffIconPanel._icon_y_offset = 0;
                if (heroDetailLineChanger) {
                    _heroDetailInfoPanel._buffIconPanel._IconListCount = 0;
                }
                heroDetailLineChanger = false;
            }
        }

    }
	/// <summary>
	/// Destroys every tracked clone and empties the list. The template is never in the list, so it
	/// survives.
	/// </summary>
	void ClearIcons() {
		if (_buffIconList == null) return;

		foreach (BuffIconInfo iconInfo in _buffIconList) {
			GameObject.Destroy(iconInfo._iconUI.gameObject);
		}
		_buffIconList.Clear();
	}

	/// <summary>
	/// Called by a hovered icon. It hides every other icon's tooltip at once, so only one tooltip
	/// is visible.
	/// </summary>
	public void OnNotify_BuffIcon_MouseOver(BuffIconUI sender) {
		foreach (BuffIconInfo iconInfo in _buffIconList) {
			if (!ReferenceEquals(iconInfo._iconUI, sender)) {
				iconInfo._iconUI.TurnOffImmediately();
			}
		}
	}
}
