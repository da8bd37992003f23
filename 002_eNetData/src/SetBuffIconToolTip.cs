/*
 * Holds the tooltip's name label, description label and background sprite, and shows, hides or
 * fades them as one.
 */
using UnityEngine;

public class SetBuffIconToolTip : MonoBehaviour {

	public UILabel  _descLb;
	public UISprite _bgSp;
	public UILabel _nameLb;

	public void SetActive( bool bShow )
	{
		gameObject.SetActive(bShow);
	}

	public void Init()
	{
	}

	/// <summary>
	/// UI페이드 효과
	/// </summary>
	/// <param name="alpha">0f ~ 1f</param>
	public void SetAlpha( float alpha )
	{
		// All three widgets get the same alpha so the tooltip fades evenly.
		_nameLb.alpha = alpha;
		_descLb.alpha = alpha;
		_bgSp.alpha   = alpha;
	}
}
