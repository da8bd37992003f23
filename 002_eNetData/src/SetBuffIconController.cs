/*
 * Shows the set skills active for a deck as buff icons. Each Setup overload clears the cached
 * list, has the skill data fill it for the given deck, and then maps it onto the icon slots.
 * Hovering one icon turns off the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetBuffIconController : MonoBehaviour
{
	public List<SetBuffIcon> _iconList;

	private List<SkillInfo> _skillList = new List<SkillInfo>();

	private List<SetSkill> _setSkillList = new List<SetSkill>();

	public void Setup(List<int> deckList)
	{
		if (_setSkillList != null)
		{
			_setSkillList.Clear();
		}
		// The list is passed by ref, so the callee can fill it or replace the instance itself.
		ns.Single<GameInfo>.Instance.Skill.GetSetSkill(deckList, ref this._setSkillList);
		this.SetIcons();
	}

	public void Setup(InventoryDeck deckList)
	{
		if (_setSkillList != null)
		{
			_setSkillList.Clear();
		}
		ns.Single<GameInfo>.Instance.Skill.GetSetSkill(deckList, ref this._setSkillList);
		this.SetIcons();
	}

	public void Setup(HeroDeck deckList)
	{
		if (_setSkillList != null)
		{
			_setSkillList.Clear();
		}
		ns.Single<GameInfo>.Instance.Skill.GetSetSkill(deckList, ref this._setSkillList);
		this.SetIcons();
	}

	/// <summary>
	/// Slot i shows set skill i, looked up by its skill_id; e.g. five slots and two skills show
	/// slots 0 and 1 and hide slots 2 to 4. Skills beyond the slot count are not shown.
	/// </summary>
	private void SetIcons()
	{
		GameData_Skill data_skill = DbManager.Instance._data_skill;
		if (_setSkillList == null || this._setSkillList.Count < 1)
		{
			this.HideAllIcon();
		}
		else
		{
			for (int i = 0; i < this._iconList.Count; i++)
			{
				if (_setSkillList.Count > i)
				{
					SkillInfo data = data_skill.GetData(this._setSkillList[i].Info.skill_id);
					this._iconList[i].Setup(data);
				}
				else
				{
					this._iconList[i].SetActive(false);
				}
			}
		}
	}

	public void HideAllIcon()
	{
		if (this._iconList == null)
		{
			return;
		}
		foreach (SetBuffIcon current in this._iconList)
		{
			current.SetActive(false);
		}
	}

	private void SetIconList()
	{
		if (this._iconList == null || this._iconList.Count < 1)
		{
			return;
		}
		if (this._skillList == null || this._skillList.Count == 0)
		{
			foreach (SetBuffIcon current in this._iconList)
			{
				current.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Every icon except the sender is turned off without delay, leaving only the hovered icon in
	/// its current state.
	/// </summary>
	public void OnNotify_BuffIcon_MouseOver(GameObject sender)
	{
		foreach (SetBuffIcon current in this._iconList)
		{
			if (!current.gameObject.Equals(sender))
			{
				current.TurnOffImmediately();
			}
		}
	}
}
