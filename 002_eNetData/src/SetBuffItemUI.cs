/*
 * Fills one row of the set-skill list, whose data index comes from the UIInfiniteScrollItem on the
 * same object. Start subscribes to the item's normal and custom events and draws the row once.
 * After that, the Start event or a "refresh" custom event redraws it from GameInfo's current tab
 * data. A click is forwarded to the enclosing SetBuffUI, which is looked up once and cached. The
 * five hero buttons map to hero positions 0 to 4 of the same set skill and pass that hero to the
 * parent.
 */
using UnityEngine;

/// <summary>
/// 세트 버프 리스트에 아이템 UI
/// </summary>
public class SetBuffItemUI : MonoBehaviour
{
	#region members
	public GameObject _blind;
	public UILabel _setSkillName;
	public UILabel _setSkillDesc;
	public UILabel _setSkillType;

	public SetBuffItemHero[] _heroList;

	private SetBuffUI _parent;
	#endregion

	#region functions
	/// <summary>
	/// 부모 UI
	/// </summary>
	public SetBuffUI GetParent()
	{
		// The lookup runs only while the cache is empty, so a null result is retried on every
		// later call.
		if (_parent == null)
		{
			_parent = GetComponentInParent<SetBuffUI>();
		}

		return _parent;
	}

	/// <summary>
	/// 실제 아이템에 변화가 있을 때 오는 콜백
	/// </summary>
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
	{
		var itemScript = GetComponent<UIInfiniteScrollItem>();
		if (itemScript == null)
		{
			return;
		}

		// Events for another data index are ignored, so a row reused for different data reacts
		// only to its current index.
		if (itemScript.itemDataIndex != itemDataIndex)
		{
			return;
		}

		switch (eventType)
		{
			case UIInfiniteScrollItem.EventType.Start:
				{
					RefreshUI(itemDataIndex);
				}
				break;
			case UIInfiniteScrollItem.EventType.OnClick:
				{
					var p = GetParent();
					if (p != null)
					{
						// The set skill is fetched again by index at click time, and a null or
						// empty entry sends nothing to the parent.
						SetSkill s = GameInfo.Instance.Skill.tab_GetSetSkillAt(itemDataIndex);
						if (s != null && !s.IsEmpty())
						{
                            p.OnSelect_SetSkill(s);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// 특별한 이벤트가 발생
	/// </summary>
	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		var itemScript = GetComponent<UIInfiniteScrollItem>();
		if (itemScript == null)
		{
			return;
		}

		// first param은 관례적으로 string을 사용합니다.
		var e = param1 as string;
		if (string.IsNullOrEmpty(e))
		{
			return;
		}

		if (e == "refresh")
		{
			RefreshUI(itemScript.itemDataIndex);
		}
	}

	void Start()
	{
		var item = GetComponent<UIInfiniteScrollItem>();
		if (item != null)
		{
			item.AddEvent(ItemNotifyCallback);
			item.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			// start에서 최초 한 번 호출해줍시다~
			RefreshUI(item.itemDataIndex);
		}
	}

	#region type
	/// <summary>
	/// Types other than the three cases, and a null or empty skill, give an empty label.
	/// </summary>
	private string GetSkillTypeString(SetSkill s)
	{
		if (s != null && !s.IsEmpty())
		{
			switch (s.Info.type)
			{
				case eSetSkillType.Attack:
					return StringUtil.GetString("Attack");
				case eSetSkillType.Defense:
					return StringUtil.GetString("Defense");
				case eSetSkillType.Support:
					return StringUtil.GetString("Support");
			}
		}
		return string.Empty;
	}
	#endregion

	/// <summary>
	/// 아이템 정보를 갱신!
	/// </summary>
	public void RefreshUI(int dataIndex)
	{
		SetSkill setSkill = GameInfo.Instance.Skill.tab_GetSetSkillAt(dataIndex);
		// On a missing or empty entry nothing is written, so the labels, heroes and blind keep
		// whatever they showed before.
		if (setSkill == null || setSkill.IsEmpty())
		{
			return;
		}

		if (_setSkillName != null)
		{
			_setSkillName.text = StringUtil.GetString(setSkill.Info.string_key);
		}

		if (_setSkillDesc != null)
		{
			_setSkillDesc.text = StringUtil.GetString(setSkill.Info.discription_key);
		}

		if (_setSkillType != null)
		{
			_setSkillType.text = GetSkillTypeString(setSkill);
		}

		if (_heroList != null)
		{
			// Hero widget i shows the skill's hero at position i; the number of widgets comes from
			// the array, not from the skill.
			for (int i=0; i<_heroList.Length; i++)
			{
				var obj = _heroList[i];
				if (obj != null)
				{
					obj.Setup(setSkill.GetHeroAt(i));
				}
			}
		}

		// 조각 모음을 조각이 완성 되었으면 블라인드를 꺼주자
		if (_blind != null)
		{
			_blind.SetActive(!setSkill.IsCollectAllHero());
		}
	}

	/// <summary>
	/// 장수 번호를 클릭
	/// </summary>
	/// <param name="index"></param>
	private void SelectHero(int index)
	{
		var p = GetParent();
		if (p == null)
		{
			return;
		}

		var item = GetComponent<UIInfiniteScrollItem>();
		if (item == null)
		{
			return;
		}

		SetSkill setSkill = GameInfo.Instance.Skill.tab_GetSetSkillAt(item.itemDataIndex);
		if (setSkill == null || setSkill.IsEmpty())
		{
			return;
		}

		p.OnSelect_SetSkillHero(setSkill.GetHeroAt(index));
	}
	#endregion

	#region unity button event
	public void OnClick_Hero1()
	{
		SelectHero(0);
	}

	public void OnClick_Hero2()
	{
		SelectHero(1);
	}

	public void OnClick_Hero3()
	{
		SelectHero(2);
	}

	public void OnClick_Hero4()
	{
		SelectHero(3);
	}

	public void OnClick_Hero5()
	{
		SelectHero(4);
	}
	#endregion
}
