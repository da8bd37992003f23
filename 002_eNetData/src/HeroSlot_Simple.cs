/*
 * Shows a hero portrait from its own copy of a slot: SetSlot copies or clears it and redraws, and
 * the info button opens the hero info panel for that copy, doing nothing when it is empty.
 */
using UnityEngine;

public class HeroSlot_Simple : MonoBehaviour
{
	public UISprite	_portrait;		// 초상화

	public UIButton _infoButton;

	HeroSlot _hero = new HeroSlot();

	public void SetVisible( bool show )
	{
		this.gameObject.SetActive( show );
	}

	public void SetSlot( HeroSlot slot )
	{
		if( slot != null && false == slot.IsEmpty() )
		{
			_hero.Copy( slot );
		}
		else
		{
			_hero.Clear();
		}

		RefreshUI();
	}

	// 다시, 최신 상태로 UI를 갱신한다.
	public void RefreshUI()
	{
		if( false == _hero.IsEmpty() )
		{
			UIUtils.SetHeroFace(_portrait, _hero.HeroImage);
			_portrait.gameObject.SetActive( _portrait.isValid );
		}
		else
		{
			_portrait.gameObject.SetActive( false );
		}
	}
	
	#region EVENT
	public void OnClick_HeroInfo()
	{
		if( _hero.IsEmpty() == false )
		{
			UIManager.Instance.OpenHeroInfo( _hero, null );
		}
	}
	#endregion
}
