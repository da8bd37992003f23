/*
 * Shows one hero slot as a large icon with portrait, job mark, border, grade stars and level
 * label, and turns presses on it into a tap or a long-press. Setup keeps its own copy of the given
 * slot and fills every part from it. OnPressSlot records the press time and pointer position.
 * OnReleaseSlot fires the click callback for a tap of 0.35 s or less, while Update opens the hero
 * info panel once a press has been held for 0.5 s. Disabling input blocks both gestures.
 */
using UnityEngine;

public class HeroSlotImage_Big : MonoBehaviour
{
	public UISprite[] _grade;
	public UISprite _portrait;
	public UISprite _jobMark;
	public UISprite _border;
	public UISprite _skin;
	
	public UILabel _level;
	
	public UISprite _maxLevelUpCountBack;
    public UILabel	_maxLevelUpCount;

    //---------	
	HeroSlot 	_heroSlot = new HeroSlot();
	HeroSlotImage_Big_ClickCallback	_onClick;

    bool _enableInput = true;
	
    bool 	_isPressedSlot;
    float	_pressedTime;
	
	bool 	_playPressSound = true;
	
    Vector3 _pressedPosition;
	
	public void SetActive( bool active )
	{
		this.gameObject.SetActive( active );	
	}

	public bool IsValidPortrait()
	{
		return _portrait.isValid;
	}
	
	public void SetPressedSound(bool isPlay)
	{
		_playPressSound = isPlay;
	}
	
	public bool IsValidJobMark()
	{
		return _jobMark.isValid;
	}

    public void SetClickCallback(HeroSlotImage_Big_ClickCallback cb)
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
		_level.gameObject.SetActive( true );
	}
	
	public void HideLevel()
	{
		_level.gameObject.SetActive( false );
	}
	
	public void SetPortrait( string sprName )
	{
		UIUtils.SetHeroFace( _portrait, sprName );
		// Hidden when the face sprite could not be resolved, so no blank portrait is drawn.
		_portrait.gameObject.SetActive( _portrait.isValid );
	}
	
	public void SetJobMark( HeroSlot slot )
	{
		if( slot != null && slot.IsEmpty() == false )
		{
			_jobMark.spriteName = slot.AttributeImage;
			_jobMark.gameObject.SetActive( _jobMark.isValid );
		}
		else
		{
			_jobMark.gameObject.SetActive( false );
		}
	}
	
	public void SetBorder( HeroSlot slot )
	{
		if( slot != null && slot.IsEmpty() == false )
		{
			_border.spriteName = slot.SlotHeroInfo.GetUnitTypeSp();
			_border.gameObject.SetActive( _border.isValid );
		}
		else
		{
			_border.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Star n+1 uses the "_1" sprite when the grade reaches it, otherwise "_2", and shows only up
	/// to MaxGrade; for MaxGrade 5 and Grade 3, stars 1–3 get "_1", 4–5 get "_2", and the rest are
	/// hidden.
	/// </summary>
	public void SetGrade( HeroSlot slot )
	{
		if( slot == null )
		{
			for( int n = 0; n < _grade.Length; ++n )
			{
				_grade[n].gameObject.SetActive( false );
			}
			return;
		}
		
		int maxGrade = slot.MaxGrade;
		int currentGrade = slot.Grade;
		
		int		tmp_Grade = 0;
		UISprite	tmp_Grade_Icon = null;
		
		for( int n = 0; n < _grade.Length; ++n )
		{
			tmp_Grade = n + 1;
			tmp_Grade_Icon = _grade[n];
			
			// Stars from the seventh on use the Star2 sprite set instead of Star1.
			if( tmp_Grade >= 7 )
			{
				tmp_Grade_Icon.spriteName = (currentGrade >= tmp_Grade) ? "Icon_Star2_1" : "Icon_Star2_2";
			}
			else
			{
				tmp_Grade_Icon.spriteName = (tmp_Grade <= currentGrade ) ? "Icon_Star1_1" : "Icon_Star1_2";
			}
			
			tmp_Grade_Icon.gameObject.SetActive( tmp_Grade <= maxGrade );
		}
	}
	
	private void SetMaxLevelCount(HeroSlot slot)
	{
	    bool show = false;
		_maxLevelUpCount.gameObject.SetActive(show);
		_maxLevelUpCountBack.gameObject.SetActive(show);
	}
	
	public void Setup( HeroSlot slot )
	{
		bool show = false;
		
		if( slot != null && slot.IsEmpty() == false )
		{
		    _heroSlot.Copy( slot );
		    _level.text = string.Format("Lv.{0}", slot.Level);
		    
			SetPortrait( slot.HeroImage );
			SetJobMark( slot );
			SetBorder( slot );
			SetGrade( slot );
			SetMaxLevelCount(slot);
			
			// The whole slot stays hidden unless the portrait resolved, even when the hero data is
			// valid.
			show = IsValidPortrait();
		}
		
		this.gameObject.SetActive( show );		
	}
	
	public void OnPressSlot()
	{
		if( _enableInput == false )
			return;
		
		if(_playPressSound == true)
			SoundManager.Instance.PlayEffectSound( "menu_button", false );

        _isPressedSlot = true;
        _pressedTime = Time.time;
        _pressedPosition = Input.mousePosition;
	}
	
    public void OnReleaseSlot()
    {
        if ( _enableInput && _isPressedSlot && _heroSlot.IsEmpty() == false)
        {
            float curTime = Time.time - _pressedTime;

            // Taps only; a press held longer than this gives no click, and one held 0.5 s or more
            // has already opened the info panel in Update.
            if (curTime <= 0.35f)
            {
                if( _onClick != null && UIUtils.CheckClickRange(_pressedPosition) )
                {
	                _onClick( this );                    
                }
            }
        }

        // Reset on every release, so letting go before 0.5 s also cancels the pending long-press.
        _isPressedSlot = false;
        _pressedTime = 0f;
        _pressedPosition = Vector3.zero;
    }
	
    void Update()
    {
        // 힌트창
        if ( _enableInput && _isPressedSlot && _heroSlot.IsEmpty() == false )
        {
            float curTime = Time.time - _pressedTime;

            // 0.5초
            if (curTime < 0.5f)
                return;

            if (!UIUtils.CheckClickRange(_pressedPosition))
                return;

            UIManager.Instance.OpenHeroInfo( _heroSlot, null);

            // Clearing the press flag makes the panel open once per press and stops the later
            // release from firing a click.
            _isPressedSlot = false;
            _pressedTime = 0f;            
        }
    }
}
