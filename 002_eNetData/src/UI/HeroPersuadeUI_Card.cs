/*
 * A card is filled by SetCard, which shows the hero and both persuade costs, and it turns between
 * front and back with SetFace. Animations are not played here: each one only records its kind and
 * an end time, and IsAniNow compares these with Time.time. Clicks are passed to the window set
 * with SetParent, and the shown state is kept on the PersuadeHero, not on the card.
 */
using UnityEngine;

/// <summary>
/// One hero card of the persuade window: its back while closed, the hero and the persuade costs
/// while open. Each animation lasts AniTime; IsAniNow tells the window's coroutines whether it is
/// still playing.
/// </summary>
public class HeroPersuadeUI_Card : MonoBehaviour
{
	/// <summary>
	/// In seconds: a PlayAni at Time.time 10 makes IsAniNow true until 10.5.
	/// </summary>
	private const float AniTime = 0.5f;

	public GameObject _front;
	public GameObject _back;
	public UISprite _heroFace;
	public UILabel _heroName;
	public UILabel _goldCost;
	public UILabel _cashCost;

	private HeroPersuadeUI _parent;
	private PersuadeHero _hero;
	private ePersuadeAni _curAni = ePersuadeAni.None;
	private float _aniEndTime = 0f;

	public void SetParent(HeroPersuadeUI parent)
	{
		_parent = parent;
	}

	public void SetCard(PersuadeHero hero)
	{
		_hero = hero;
		HeroSlot slot = hero.GetHeroData();
		UIUtils.SetHeroFace(_heroFace, slot.HeroImage);
		_heroName.text = slot.HeroName;
		UpdateGoldPersuadeData();
		_cashCost.text = StringUtil.NumberText(hero.CashCost);
	}

	public bool ItsMe(PersuadeHero hero)
	{
		// Cards are matched by PersuadeID; a null on either side never matches.
		return _hero != null && hero != null && _hero.PersuadeID == hero.PersuadeID;
	}

	public void UpdateGoldPersuadeData()
	{
		if (_hero != null)
			_goldCost.text = StringUtil.NumberText(_hero.GoldCost);
	}

	public void Show(bool open)
	{
		gameObject.SetActive(true);
		SetFace(open);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		// With no hero set, this reads false, and SetShowState does nothing.
		return _hero != null && _hero.IsShow;
	}

	public void SetShowState(bool show)
	{
		if (_hero != null)
			_hero.IsShow = show;
	}

	public void OpenCardAnimation()
	{
		SetFace(true);
	}

	public void CloseCardAnimation()
	{
		PlayAni(ePersuadeAni.CardClose);
		// The back shows at once, while the close animation's time runs on.
		SetFace(false);
	}

	public void PersuadeCardAnimation()
	{
		PlayAni(ePersuadeAni.PersuadeNow);
	}

	public void PersuadeSuccessAnimation()
	{
		PlayAni(ePersuadeAni.PersuadeSuccess);
	}

	public void PersuadeFailAnimation()
	{
		PlayAni(ePersuadeAni.PersuadeFail);
	}

	public bool IsAniNow(ePersuadeAni ani)
	{
		// A later PlayAni replaces the kind, so an earlier animation reads as over.
		return _curAni == ani && Time.time < _aniEndTime;
	}

	public void OnClick_Card()
	{
		// Clicks do nothing until SetParent has been called.
		if (_parent != null)
			_parent.OnClickCard(this);
	}

	public void OnClick_GoldPersuade()
	{
		if (_parent != null)
			_parent.OnClick_GoldPersuade(_hero);
	}

	public void OnClick_CashPersuade()
	{
		if (_parent != null)
			_parent.OnClick_CashPersuade(_hero);
	}

	private void PlayAni(ePersuadeAni ani)
	{
		_curAni = ani;
		_aniEndTime = Time.time + AniTime;
	}

	private void SetFace(bool open)
	{
		_front.SetActive(open);
		_back.SetActive(open == false);
	}
}
