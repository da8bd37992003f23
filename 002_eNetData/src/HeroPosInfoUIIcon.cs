/*
 * Shows one hero as an icon. SetHero fills a private HeroSlot from the given one, and UpdateHero
 * redraws level, portrait, type, grade stars, battle type and enchant count from it and from the
 * inventory's record for the same hero ID. A null or empty slot is ignored, so the previous
 * display stays. In the ArenaFair deck type the level and grade are hidden.
 */
using UnityEngine;

[System.Serializable]
public class HeroPosInfoUIIcon : wUIElement
{
	public UISprite     _portrait;
	public UISprite     _slotState;
	public UILabel      _level;
    public UILabel      _inDeckMsg;
	public UISprite		_inDeckMsgBack;
	public UISprite		_maxLevelUpCountBack;
	public UILabel      _maxLevelUpCount;
	public GameObject   _gradeBg;
	public UILabel      _grageLb;
	public UISprite     _heroType;
	public UISprite     _battleType;

	/// <summary>
	/// The icon keeps its own HeroSlot, filled through Copy in SetHero. UpdateHero reads only this
	/// instance.
	/// </summary>
	private HeroSlot 	_heroSlot = new HeroSlot ();

	/// <summary>
	/// Gray tint for the battle type icon when the inventory does not own the hero.
	/// </summary>
	private static Color _gray = new Color(0.2f, 0.2f, 0.2f, 1f);
	private static Color _white = Color.white;

	public void SetHero(HeroSlot slot, int invenIndex)
	{
		if (slot == null || slot.IsEmpty ())
			return;

		_heroSlot.Copy (slot);
		
		UpdateHero ();
	}
	
	/// <summary>
	/// 영웅 업데이트
	/// </summary>
	public void UpdateHero()
	{		
		_level.text = string.Format("Lv.{0}",_heroSlot.Level);
		_level.gameObject.SetActive(true);
		
		UIUtils.SetHeroFace(_portrait, _heroSlot.HeroImage);
		_portrait.gameObject.SetActive(_portrait.isValid);		
		
		int grade = _heroSlot.Grade;

		// The inventory record is used for the type icon, the star sprite, the battle type and the
		// ownership check, so it must exist for this hero ID.
		HeroSlot h = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(_heroSlot.HeroID);
		_heroType.spriteName = h.GetUnitTypeIcon(false);
		_heroType.gameObject.SetActive(_heroType.isValid);

		// Hiding _gradeBg here also makes the star block below skip, because that block needs
		// _gradeBg to be active.
		if (HeroPosInfoUI.HeroDeckType == eHeroDeckType.ArenaFair)
		{
			_level.gameObject.SetActive(false);
			if (_gradeBg != null)
				_gradeBg.gameObject.SetActive(false);
			_grageLb.gameObject.SetActive(false);
		}

		if (_grageLb != null && _gradeBg != null && _gradeBg.activeSelf)
		{
			ClearStar ();
			// GradeIndex 10 or lower uses GradeStar1; 11 and up uses GradeStar2.
			if (h.GradeIndex <= 10)
			{
				_gradeBg.GetComponent<UISprite>().spriteName = GradeStar1;
			}
			else
				_gradeBg.GetComponent<UISprite>().spriteName = GradeStar2;			

			UpdateGrade (_gradeBg, grade, _gradeBg.transform.localPosition.x,_gradeBg.transform.localPosition.y, 10f, true);

			_grageLb.text = string.Empty;
		}	


		if( _battleType != null ) 
		{
			bool bExisted = ns.Single < GameInfo > .Instance.HeroInven.HasHero(h.HeroID);
	
			_battleType.spriteName = h.GetBattleTypeIcon();
			_battleType.color = bExisted ? _white : _gray;
		}
		if (_maxLevelUpCount != null)
		{
			// The enchant label appears only for EnchantLevel above zero, for example 3 shows
			// "+3".
			if (_heroSlot != null && !_heroSlot.IsEmpty () && _heroSlot.EnchantLevel > 0)
			{
				_maxLevelUpCount.text = string.Format ("+{0}", _heroSlot.EnchantLevel);
				_maxLevelUpCount.gameObject.SetActive (true);
			}
			else
				_maxLevelUpCount.gameObject.SetActive (false);
		}
		if (_maxLevelUpCountBack != null)
		{
			_maxLevelUpCountBack.gameObject.SetActive (false);
		}
	}		
}
