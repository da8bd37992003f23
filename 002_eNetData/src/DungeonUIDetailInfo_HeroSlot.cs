/*
 * Shows one hero in a dungeon detail panel (portrait, job mark, border, grade stars, level) and
 * tells a short tap from a long press. Setup stores the slot in a private HeroSlot and fills each
 * widget. The whole slot shows only when the portrait sprite is valid. Press, release and Update
 * share the press flag, time and position: a release within 0.35 s calls the click callback, while
 * a hold of 0.5 s opens the hero info view.
 */
using UnityEngine;

public class DungeonUIDetailInfo_HeroSlot : MonoBehaviour
{
	public UISprite[] _grade;
	public UISprite _portrait;
	public UISprite _jobMark;
	public UISprite _border;
	public UISprite _skin;
	public UILabel _level;
	public UISprite _maxLevelUpCountBack;
	public UILabel _maxLevelUpCount;
	private DungeonUIDetailInfo_HeroSlot_ClickCallback _onClick;
	private bool _isPressedSlot;
	private float _pressedTime;
	/// <summary>
	/// Filled by Setup through Copy; press handling checks it for emptiness and Update passes it to
	/// the hero info view.
	/// </summary>
	private HeroSlot _heroSlot = new HeroSlot();
	private bool _enableInput = true;
	private Vector3 _pressedPosition = default(Vector3);
	
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public bool IsValidPortrait()
	{
		if (_portrait == null)
		{
			return false;
		}
		return _portrait.isValid;
	}

	public void SetPressedSound(bool isPlay)
	{
	}

	public bool IsValidJobMark()
	{
		if (_jobMark == null)
		{
			return false;
		}
		return _jobMark.isValid;
	}

	public void SetClickCallback(DungeonUIDetailInfo_HeroSlot_ClickCallback cb)
	{
		_onClick = cb;
	}

	public void EnableInput()
	{
		_enableInput = true;
	}

	public void DisableInput()
	{
		_enableInput = false;
	}

	public void ShowLevel()
	{
		if (_level == null)
		{
			return;
		}
		_level.gameObject.SetActive(true);
	}

	public void HideLevel()
	{
		if (_level == null)
		{
			return;
		}
		_level.gameObject.SetActive(false);
	}

	public void SetPortrait(string sprName)
	{
		if (_portrait == null)
		{
			return;
		}
		UIUtils.SetHeroFace(_portrait, sprName);
		// Hides the portrait when the given sprite name does not give a valid sprite.
		_portrait.gameObject.SetActive(_portrait.isValid);
	}

	public void SetJobMark(HeroSlot slot)
	{
		if (_jobMark == null)
		{
			return;
		}
		if (slot != null && !slot.IsEmpty())
		{
			_jobMark.spriteName = slot.AttributeImage;
			_jobMark.gameObject.SetActive(_jobMark.isValid);
		}
		else
		{
			_jobMark.gameObject.SetActive(false);
		}
	}

	public void SetBorder(HeroSlot slot)
	{
		if (_border == null)
		{
			return;
		}
		if (slot != null && !slot.IsEmpty())
		{
			_border.spriteName = slot.SlotHeroInfo.GetUnitTypeSp();
			_border.gameObject.SetActive(_border.isValid);
		}
		else
		{
			_border.gameObject.SetActive(false);
		}
	}

	public void SetGrade(HeroSlot slot)
	{
		if (slot == null)
		{
			// A null slot hides every star.
			for (int i = 0; i < _grade.Length; i++)
			{
				if (!(_grade[i] == null))
				{
					_grade[i].gameObject.SetActive(false);
				}
			}
			return;
		}
		int maxGrade = slot.MaxGrade;
		int grade = slot.Grade;
		int starNumber = 0;
		UISprite starSprite = null;
		for (int j = 0; j < _grade.Length; j++)
		{
			starNumber = j + 1;
			starSprite = _grade[j];
			if (!(starSprite == null))
			{
				// Stars 7 and up use a second sprite set; with grade 8, stars 7 and 8 get
				// "Icon_Star2_1" and star 9 gets "Icon_Star2_2".
				if (starNumber >= 7)
				{
					starSprite.spriteName = ((grade < starNumber) ? "Icon_Star2_2" : "Icon_Star2_1");
				}
				else
				{
					starSprite.spriteName = ((starNumber > grade) ? "Icon_Star1_2" : "Icon_Star1_1");
				}
				// Stars past MaxGrade are hidden, so MaxGrade 9 with ten sprites hides the tenth.
				starSprite.gameObject.SetActive(starNumber <= maxGrade);
			}
		}
	}

	public void Setup(HeroSlot slot)
	{
		bool isVisible = false;
		if (slot != null && !slot.IsEmpty())
		{
			_heroSlot.Copy(slot);
			if (_level != null)
			{
				_level.text = string.Format("Lv.{0}", slot.Level);
			}
			SetPortrait(slot.HeroImage);
			SetJobMark(slot);
			SetBorder(slot);
			SetGrade(slot);
			if (_maxLevelUpCount != null)
			{
				_maxLevelUpCount.text = string.Empty;
				_maxLevelUpCount.gameObject.SetActive(false);
			}
			if (_maxLevelUpCountBack != null)
			{
				_maxLevelUpCountBack.gameObject.SetActive(false);
			}
			// An empty or null slot, or a portrait that does not resolve, leaves the whole slot
			// hidden.
			isVisible = IsValidPortrait();
		}
		gameObject.SetActive(isVisible);
	}

	public void OnPressSlot()
	{
		if (!_enableInput)
		{
			return;
		}
		_isPressedSlot = true;
		_pressedTime = Time.time;
		_pressedPosition = Input.mousePosition;
	}

	public void OnReleaseSlot()
	{
		if (_enableInput && _isPressedSlot && !_heroSlot.IsEmpty())
		{
			float elapsed = Time.time - _pressedTime;
			// A release between 0.35 s and 0.5 s does neither the click nor the long press.
			if (elapsed <= 0.35f && _onClick != null && UIUtils.CheckClickRange(_pressedPosition))
			{
				_onClick(this);
			}
		}
		// Clearing runs even when no click fires, so Update cannot act on a finished press.
		_isPressedSlot = false;
		_pressedTime = 0f;
		_pressedPosition = Vector3.zero;
	}

	private void Update()
	{
		if (!_enableInput || !_isPressedSlot || _heroSlot.IsEmpty())
		{
			return;
		}
		float elapsed = Time.time - _pressedTime;
		if (elapsed < 0.5f)
		{
			return;
		}
		if (!UIUtils.CheckClickRange(_pressedPosition))
		{
			return;
		}
		UIManager.Instance.OpenTargetHeroInfo(_heroSlot);
		// Clearing the flag stops Update from opening the view again each frame and makes the
		// later release do nothing.
		_isPressedSlot = false;
		_pressedTime = 0f;
	}
}
