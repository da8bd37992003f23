using UnityEngine;

/// <summary>
/// Base for a drop target on the formation grid. The static fields hold one drag shared by every
/// slot.
/// </summary>
public abstract class HeroPosInfoUIHeroSlot : MonoBehaviour
{
	public UISprite icon;
	public HeroPosInfoUIIcon HeroIcon;
	public UIWidget background;
	public UILabel label;

	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;

	protected HeroPosInfoUIHero _hero;
	protected static HeroPosInfoUIHero _draggedHero;
	protected static HeroPosInfoUIHero _draggedDropHero;
	/// <summary>
	/// This field holds the label's original text, which Update falls
	/// back to.
	/// </summary>
	private string _text = string.Empty;
	private string _tooltipText = string.Empty;

	protected abstract HeroPosInfoUIHero observedHero { get; }
	public abstract void Replace_DuplicatePosData(HeroPosInfoUIHero hero);
	public abstract void RefreshPosition (HeroPosInfoUIHero hero);
	protected abstract HeroPosInfoUIHero Replace (HeroPosInfoUIHero hero);
	protected abstract HeroPosInfoUIHero Replace (int hero_slot,HeroPosInfoUIHero hero);
	/// <summary>
	/// 툴팁
	/// </summary>
	/// <param name="show"></param>
	void OnTooltip (bool show)
	{
		HeroPosInfoUIHero hero = show ? _hero : null;
		
		if (hero != null)
		{
			HeroPosInfoUIHeroBase baseHero = hero.baseHero;
			
			if (baseHero != null)
			{
				string text = hero.name + "[-]\n";

				if (!string.IsNullOrEmpty(baseHero.description))
				{
					text += "\n[FF9900]." + baseHero.description;
				}
				_tooltipText = text;
			}
		}
	}

	/// <summary>
	/// 영웅 이동 시작
	/// </summary>
	protected virtual void OnDragStart ()
	{
		if (_draggedHero == null && _hero != null)
		{ 
			// With BasedOnDelta, a drag that moves does not also count as a click.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			// Taking the hero out leaves this slot empty while the hero rides on the cursor.
			_draggedHero = Replace((HeroPosInfoUIHero)null);
			
			if (_draggedHero != null)
			{
				NGUITools.PlaySound(grabSound);
				// The hero's grid icon is hidden during the drag; RefreshPosition shows it again.
				_draggedHero.baseHero.icon.gameObject.SetActive(false);
			}
			
			UpdateCursor();
		}
	}
	
	/// <summary>
	/// 영웅 이동 끝
	/// </summary>
	void OnDragEnd () 
	{
		// No longer valid -- drag and release didn't result in a drop
		if (_draggedHero != null)
		{
			// The hero is kept for OnDrop and put back at preSlot at once, so a release with no
			// drop still leaves it where it was.
			_draggedDropHero = _draggedHero;

			// The hero is returned to its own former slot, so this normally gives null and the
			// cursor clears.
			HeroPosInfoUIHero h = Replace(_draggedHero.preSlot, _draggedHero);

			_draggedHero = h;			

			UpdateCursor();
		}
	}

	/// <summary>
	/// Handle a drop event.
	/// </summary>
	
	protected void OnDrop (GameObject go)
	{
		if (_draggedDropHero != null )
		{

			int p_slot = _draggedDropHero.preSlot;
			// The result is the hero that was in this slot, or the dragged hero itself if the map
			// refused the slot.
			HeroPosInfoUIHero h = Replace(_draggedDropHero);

			// If something goes wrong, put the hero back
			if (_draggedDropHero == h)
			{
				NGUITools.PlaySound(errorSound);
			}
			else if (h != null)
			{
				NGUITools.PlaySound(grabSound);
			}
			else
			{
				NGUITools.PlaySound(placeSound);
			}

			// The former occupant moves into the dragged hero's old slot, so the two swap places.
			// A null result just empties that slot.
			Replace(p_slot, h);

			_draggedHero = null;
			_draggedDropHero = null;
			UpdateCursor();

			SoundManager.Instance.PlayEffectSound("select", false);
		}
	}
	
	/// <summary>
	/// 영웅 커서 업데이트
	/// </summary>
	void UpdateCursor ()
	{
		if (_draggedHero != null && _draggedHero.baseHero != null)
		{
			// OnTooltip fills _tooltipText before it goes to the cursor as the tooltip.
			OnTooltip(true);
			HeroPosInfoUIHeroCursor.Set(_draggedHero.baseHero.iconAtlas, _draggedHero.baseHero.iconName, _tooltipText);
			HeroPosInfoUIHeroCursor.SetDraggedHero(_draggedHero);
		}
		else
		{
			HeroPosInfoUIHeroCursor.Clear();
		}
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	protected virtual void Update ()
	{
		HeroPosInfoUIHero obs = observedHero;

		// The label and colour are updated only when the observed hero changes, not every frame.
		if (_hero != obs)
		{
			_hero = obs;

			if (label != null)
			{
				string text = obs != null ? obs.name : null;
				
				if (string.IsNullOrEmpty(_text))
				{
					_text = label.text;
				}
				
				// An empty slot falls back to the label's original text.
				label.text = (text != null) ? text : _text;
			}
			
			if (background != null)
			{
				background.color = (obs != null) ? obs.color : Color.white;
			}
		}
	}
}
