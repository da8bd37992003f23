/*
 * Draws one hero slot in the clear result list and handles touches on it. SetHero copies the given
 * hero into a private slot. UpdateHero then fills the portrait, level, enchant count, type and
 * battle icons and grade stars from that copy; a null or empty hero hides everything through
 * ClearSlot instead. A press records the time and pointer position. Update opens the hero info
 * after a long press, and OnSlotRelease fires the click callback for a short tap; both paths reset
 * the press state afterwards.
 */
using UnityEngine;

public class ImmediatelyClearResultUIHero_HeroItem : wUIElement
{
    public UISprite _portrait;
    public UISprite _border;
    public UISprite _gradeBack;
    public UISprite _attribute;
    public UISprite _battleType;
    public UILabel _level;
    public UILabel _enchantCount;

    public GameObject _gradeBackIcon;

    /// <summary>
    /// Time.time at OnSlotPressed; Update and OnSlotRelease compare against it to tell a tap from a
    /// long press.
    /// </summary>
    private float _pressedTime = 0f;
    private bool _isPressedSlot = false;
    private HeroInventorySlotItemClickCallback _clickCallback;
    private bool _playPressSound = false;

    /// <summary>
    /// The hero shown by this slot: filled by Copy in SetHero and emptied by Clear. Its IsEmpty
    /// state gates both touch paths.
    /// </summary>
    private HeroSlot _heroSlot = new HeroSlot();
    /// <summary>
    /// Stays -1 until a hero is set; neither Clear nor ClearSlot resets it.
    /// </summary>
    private int _invenIndex = -1;
    private Vector3 _pressedPosition = Vector3.zero;

    public int InvenIndex
    {
        get { return _invenIndex; }
    }

    public HeroSlot Slot
    {
        get { return _heroSlot; }
    }

    public void SetClickCallback(HeroInventorySlotItemClickCallback callback)
    {
        _clickCallback = callback;
    }

    /// <summary>
    /// Resets the press state and empties the held hero but leaves the widgets as they are;
    /// ClearSlot also hides them.
    /// </summary>
    public void Clear()
    {
        _isPressedSlot = false;
        _pressedTime = 0f;
        _pressedPosition = Vector3.zero;

        _heroSlot.Clear();
    }

    public void ClearSlot()
    {
        Clear();

        if (_portrait != null)
        {
            _portrait.gameObject.SetActive(false);
        }

        if (_border != null)
        {
            _border.gameObject.SetActive(false);
        }

        if (_gradeBackIcon != null)
        {
            _gradeBackIcon.gameObject.SetActive(false);
        }

        if (_level != null)
        {
            _level.gameObject.SetActive(false);
        }

        if (_enchantCount != null)
        {
            _enchantCount.gameObject.SetActive(false);
        }

        if(_gradeBack != null)
        {
            _gradeBack.gameObject.SetActive(false);
        }
        if(_attribute != null)
        {
            _attribute.gameObject.SetActive(false);
        }
        if(_battleType != null)
        {
            _battleType.gameObject.SetActive(false);
        }        
    }

    public void SetHero(HeroSlot slot, int invenIndex)
    {       
        // A null or empty hero goes to ClearSlot, so InvenIndex keeps its previous value in that
        // case.
        if (slot == null || slot.IsEmpty())
        {
            ClearSlot();
            return;
        }

        _invenIndex = invenIndex;
        _heroSlot.Copy(slot);

        UpdateHero();
    }

    public void UpdateHero()
    {
        if (_level != null)
        {
            _level.text = string.Format("Lv.{0}", _heroSlot.Level);
            _level.gameObject.SetActive(true);
        }

        if (_enchantCount != null)
        {
            // An enchant level of 0 or less still shows the label, but with empty text.
            if (_heroSlot.EnchantLevel > 0)
            {
                _enchantCount.text = string.Format("{0}", _heroSlot.EnchantLevel);
            }
            else
            {
                _enchantCount.text = string.Empty;
            }
            _enchantCount.gameObject.SetActive(true);
        }

        if (_portrait != null)
        {
            UIUtils.SetHeroFace(_portrait, _heroSlot.HeroImage);
            // The portrait stays hidden when the sprite set by SetHeroFace is not valid; the type
            // and battle icons below follow the same rule.
            _portrait.gameObject.SetActive(_portrait.isValid);
        }

        if (_attribute != null)
        {
            _attribute.spriteName = _heroSlot.GetUnitTypeIcon(false);
            _attribute.gameObject.SetActive(_attribute.isValid);
        }

        if (_battleType != null)
        {
            _battleType.spriteName = _heroSlot.GetBattleTypeIcon();
            _battleType.gameObject.SetActive(_battleType.isValid);
        }

        if (_gradeBackIcon != null)
        {
            // Example: GradeIndex 10 uses GradeStar1, and GradeIndex 11 uses GradeStar2.
            if (_heroSlot.GradeIndex <= 10)
            {
                _gradeBackIcon.GetComponent<UISprite>().spriteName = GradeStar1;
            }
            else
            {
                // 초월 단계
                _gradeBackIcon.GetComponent<UISprite>().spriteName = GradeStar2;
            }

            UpdateGrade(_gradeBackIcon, _heroSlot.Grade, _gradeBackIcon.transform.localPosition.x, _gradeBackIcon.transform.localPosition.y, 10, true);
        }

        if (_border != null)
        {
            _border.gameObject.SetActive(true);
        }

        if(_gradeBack != null)
        {
            _gradeBack.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Looks the hero up in the player's hero inventory by index and shows it; a null result clears
    /// the slot.
    /// </summary>
    public void SetHero(int invenIndex)
    {
        SetHero(GameInfo.Instance.HeroInven.GetHero(invenIndex), invenIndex);
        
    }

    #region UNITY_EVENT
    /// <summary>
    /// Long-press path. It runs each frame while a press is held on a non-empty slot. After 0.5
    /// seconds, and only if CheckClickRange passes for the pressed position, it opens the hero
    /// info, then resets the press state so the info opens only once.
    /// </summary>
    private void Update()
    {
        if (!_isPressedSlot || _heroSlot.IsEmpty())
        {
            return;
        }

        float intervalTime = Time.time - _pressedTime;
        if (intervalTime < 0.5f)
        {
            return;
        }

        // Pressed 상태에서 Time 넘어가면 Hero Info 보여줌
        if (!UIUtils.CheckClickRange(_pressedPosition))
        {
            return;
        }

        UIManager.Instance.OpenHeroInfo(_heroSlot);

        _isPressedSlot = false;
        _pressedTime = 0f;
        _pressedPosition = Vector3.zero;
    }

    public void HideHeroInfo()
    {
        if (_gradeBackIcon != null)
        {
            _gradeBackIcon.gameObject.SetActive(false);
        }

        if(_gradeBack != null)
        {
            _gradeBack.gameObject.SetActive(false);
        }
      
        if (_level != null)
        {
            _level.gameObject.SetActive(false);
        }

        if (_enchantCount != null)
        {
            _enchantCount.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The press sound plays only while _playPressSound is true. ClearStar runs before the press
    /// time and position are recorded.
    /// </summary>
    public void OnSlotPressed()
    {
        if (_playPressSound == true)
        {
            SoundManager.Instance.PlayEffectSound("menu_button");
        }

        ClearStar();

        _isPressedSlot = true;
        _pressedTime = Time.time;
        _pressedPosition = Input.mousePosition;
    }

    /// <summary>
    /// Short-tap path: the HeroID goes to the callback only when the release comes within 0.35
    /// seconds of the press, on a non-empty slot, with a callback set and within click range. A
    /// release between 0.35 and 0.5 seconds triggers neither this path nor the long press.
    /// </summary>
    public void OnSlotRelease()
    {
        if (_isPressedSlot)
        {
            if (!_heroSlot.IsEmpty())
            {
                float intervalTime = Time.time - _pressedTime;
                if (intervalTime <= 0.35f && _clickCallback != null)
                {
                    if (UIUtils.CheckClickRange(_pressedPosition))
                    {
                        _clickCallback(_heroSlot.HeroID);
                    }
                }
            }
        }

        // The press state is reset on every release, even when no press was recorded, so Update
        // cannot act on a stale press.
        _isPressedSlot = false;
        _pressedTime = 0f;
        _pressedPosition = Vector3.zero;
    }
    #endregion UNITY_EVENT
}
