/*
 * Displays one hero in a long slot widget. Setup stores the hero in a private HeroSlot and fills
 * the illustration, level, unit and battle type icons, grade stars and enchant badge, or hides
 * them all when the slot is empty. A press records the time and pointer position. OnReleaseSlot
 * fires the click callback on a quick tap, and Update opens a hero info popup once the press has
 * been held long enough. Press, release and Update share _isPressedSlot, _pressedTime and
 * _pressedPosition, so a press handler must run first for either path to act. In fair mode the
 * popup shows a hero rebuilt at fixed values instead of the owned one.
 */
using System;
using UnityEngine;
using Debug = NSDebug;
using SkillInfo = eNetData.Common.Skill;
using eNetData.Common;

public class HeroSlotImage_Long : wUIElement
{
    public UITexture _heroImage;

    public UISprite _unitType;
    public UISprite _battleType;
    public UISprite _levelBack;
    public UILabel _level;
    public GameObject _gradeBack;
    public UILabel _grade;

    public UISprite _enchantBack;
    public UILabel _enchant;

    public UISprite sprLimitation = null;               /// 제한 사용 이미지
    public UISprite sprLock = null;                     /// 제한 해제 이미지

	public GameObject _Starroot = null;

    /// <summary>
    /// Holds the hero being shown. Setup fills it through Copy, and the tap, hold and GetHeroID
    /// paths read it later.
    /// </summary>
    HeroSlot _heroSlot = new HeroSlot();

    HeroSlotImage_Long_ClickCallback _onClick = null;

    /// <summary>
    /// When false, press and hold handling do nothing, and a release only resets the press state.
    /// </summary>
    bool _enableInput = true;

    /// <summary>
    /// Chooses the hold action in Update: an enemy opens the target-hero popup with the stored
    /// slot, otherwise the owned hero is looked up in the inventory.
    /// </summary>
    bool _isEnemy = false;
    eUI _parent;

    bool _playPressSound = true;

    /// <summary>
    /// Press state shared by the press handlers, OnReleaseSlot and Update. Each of the last two
    /// resets it, so one press yields at most one action.
    /// </summary>
    bool _isPressedSlot = false;
    float _pressedTime = 0f;
    Vector3 _pressedPosition = Vector3.zero;

    /// <summary>
    /// Set by Setup. It switches the hold popup to a rebuilt hero at fixed values and makes Update
    /// clear the star display every frame.
    /// </summary>
    bool _isFairMode = false;

    /// <summary>
    /// Requires a UIPanel on this GameObject. sortingOrder and depth both get the same value.
    /// </summary>
    public void SetSortOrder(int order)
    {
        UIPanel panel = this.gameObject.GetComponent<UIPanel>();
        panel.sortingOrder = order;
        panel.depth = order;
    }

    public void SetActive_SprLimitation(bool value)
    {
        if (sprLimitation != null)
            sprLimitation.gameObject.SetActive(value);
    }

    public void SetActive_sprLock(bool value)
    {
        if (sprLock != null)
            sprLock.gameObject.SetActive(value);
    }

    public void SetPressedSound(bool isPlay) { _playPressSound = isPlay; }
    public void SetEnemy(bool isEnemy) { _isEnemy = isEnemy; }
    public void SetParent(eUI ui_parent = default(eUI)) { _parent = ui_parent; }

    /// <summary>
    /// Ignores null or empty input. A hero below its MaxGrade gets image_card1, and one at or above
    /// MaxGrade gets image_card2. pos becomes the texture's local position with z forced to 0.
    /// </summary>
    public void SetHeroImage(HeroSlot slot, Vector2 pos)
    {
        if (slot == null || slot.IsEmpty() || slot.SlotHeroInfo == null)
            return;

        if (_heroImage != null)
        {
            // 소환이나 교환으로 2성 영웅을 획득했을때 이미지 표시를 해줌
            if (slot.Grade < slot.MaxGrade)
                UIUtils.SetHeroIllust_Tex(_heroImage, slot.SlotHeroInfo.image_card1);
            else
                UIUtils.SetHeroIllust_Tex(_heroImage, slot.SlotHeroInfo.image_card2);

            Vector3 dest = new Vector3(pos.x, pos.y, 0f);
            _heroImage.transform.localPosition = dest;
        }
    }

    /// <summary>
    /// Hides the level, grade and enchant widgets but leaves the illustration and type icons as
    /// they are.
    /// </summary>
    public void HideGrowInfo()
    {
        if (_level != null)
            _level.gameObject.SetActive(false);
        if (_levelBack != null)
            _levelBack.gameObject.SetActive(false);

        if (_grade != null)
            _grade.gameObject.SetActive(false);

        if (_enchantBack != null)
            _enchantBack.gameObject.SetActive(false);
        if (_enchant != null)
            _enchant.gameObject.SetActive(false);
        if (_gradeBack != null)
            _gradeBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Used for an empty slot: clears the star display and hides every widget, the illustration
    /// included.
    /// </summary>
    void HideAllInfo()
    {
        ClearStar();

        if (_heroImage != null)
        {
            _heroImage.gameObject.SetActive(false);
        }

        if (_unitType != null)
        {
            _unitType.gameObject.SetActive(false);
        }

        if (_battleType != null)
        {
            _battleType.gameObject.SetActive(false);
        }

        if (_level != null)
            _level.gameObject.SetActive(false);
        if (_levelBack != null)
            _levelBack.gameObject.SetActive(false);

        if (_grade != null)
            _grade.gameObject.SetActive(false);

        if (_enchantBack != null)
            _enchantBack.gameObject.SetActive(false);
        if (_enchant != null)
            _enchant.gameObject.SetActive(false);
        if (_gradeBack != null)
            _gradeBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns every widget on for a filled slot. The enchant check reads _heroSlot, which Setup has
    /// not yet overwritten when it calls this, so SetEnchant later makes the final enchant choice
    /// from the new slot.
    /// </summary>
    void ShowAllInfo()
    {
        if (_heroImage != null)
        {
            _heroImage.gameObject.SetActive(true);
        }

        if (_unitType != null)
        {
            _unitType.gameObject.SetActive(true);
        }

        if (_battleType != null)
        {
            _battleType.gameObject.SetActive(true);
        }
        

        if (_levelBack != null)
            _levelBack.gameObject.SetActive(true);
        if (_level != null)
            _level.gameObject.SetActive(true);

        if (_grade != null)
            _grade.gameObject.SetActive(true);
        if (_gradeBack != null)
            _gradeBack.gameObject.SetActive(true);

        // 강화가 되지 않은경우 강화 정보를 표시하지 않는다.
        if (!_heroSlot.IsEmpty() && _heroSlot.EnchantLevel > 0)
        {
            if (_enchantBack != null)
                _enchantBack.gameObject.SetActive(true);
            if (_enchant != null)
                _enchant.gameObject.SetActive(true);
        }
        else
        {
            if (_enchantBack != null)
                _enchantBack.gameObject.SetActive(false);
            if (_enchant != null)
                _enchant.gameObject.SetActive(false);
        }
    }

    public void SetHeroImage(string sprName)
    {
        UIUtils.SetHeroIllust_Tex(_heroImage, sprName);
    }

    /// <summary>
    /// Each icon is shown only when a non-empty slot is given and the sprite name it returns is
    /// valid for that sprite; otherwise the icon is hidden.
    /// </summary>
    public void SetType(HeroSlot slot)
    {
        if (_unitType != null)
        {
            if (slot != null && !slot.IsEmpty())
            {
                _unitType.spriteName = slot.GetUnitTypeIcon(false);
                _unitType.gameObject.SetActive(_unitType.isValid);
            }
            else
            {
                _unitType.gameObject.SetActive(false);
            }
        }

        if (_battleType != null)
        {
            if (slot != null && !slot.IsEmpty())
            {
                _battleType.spriteName = slot.GetBattleTypeIcon();
                _battleType.gameObject.SetActive(_battleType.isValid);
            }
            else
            {
                _battleType.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears old stars and picks the star background by GradeIndex: 10 or less uses GradeStar1,
    /// and 11 and up uses GradeStar2. It then passes slot.Grade and the background's local x and y
    /// to UpdateGrade. The grade label is emptied, so the grade shows only through UpdateGrade's
    /// output.
    /// </summary>
    public void SetGrade(HeroSlot slot)
    {
        if (_grade != null)
        {
            ClearStar();
            if (slot.GradeIndex <= 10)
                _gradeBack.GetComponent<UISprite>().spriteName = GradeStar1;
            else
                _gradeBack.GetComponent<UISprite>().spriteName = GradeStar2;

            UpdateGrade(
                _gradeBack,
                slot.Grade,
                _gradeBack.transform.localPosition.x,
                _gradeBack.transform.localPosition.y);

            _grade.text = string.Empty;
        }
    }

    /// <summary>
    /// The badge appears only for a non-empty slot with EnchantLevel above 0; for example, level 3
    /// shows "3". Level 0, a null slot or an empty slot hides both the back and the label.
    /// </summary>
    void SetEnchant(HeroSlot slot)
    {
        if (slot != null && !slot.IsEmpty() && slot.EnchantLevel > 0)
        {
            if (_enchantBack != null)
                _enchantBack.gameObject.SetActive(true);
            if (_enchant != null)
            {
                _enchant.gameObject.SetActive(true);
                _enchant.text = string.Format("{0}", slot.EnchantLevel);
            }
        }
        else
        {
            if (_enchantBack != null)
                _enchantBack.gameObject.SetActive(false);
            if (_enchant != null)
                _enchant.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For a filled slot, stores the fair-mode flag, reads the illustration offset from the hero's
    /// database entry, turns all widgets on and copies the slot. It then fills the level text,
    /// icons, grade and enchant before placing the image. Otherwise it clears the stored hero and
    /// hides everything, and _isFairMode keeps its previous value.
    /// </summary>
    public void Setup(HeroSlot slot, bool isFairMode = false)
    {
        if (slot != null && !slot.IsEmpty())
        {
            _isFairMode = isFairMode;

            Vector2 heroImagePos;
            heroImagePos = new Vector2();

            HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(slot.HeroID);
            // Only the first two entries of HeroImage_pos are used, as x and y. A missing entry or
            // a list shorter than 2 leaves the offset at (0,0).
            if (heroInfo != null && heroInfo.HeroImage_pos != null && heroInfo.HeroImage_pos.Count >= 2)
            {
                heroImagePos.x = heroInfo.HeroImage_pos[0];
                heroImagePos.y = heroInfo.HeroImage_pos[1];
            }

            ShowAllInfo();

            // The display steps below read the parameter directly. This copy is what the press,
            // hold and GetHeroID paths use afterwards.
            _heroSlot.Copy(slot);

            if (_level != null)
                _level.text = string.Format("Lv.{0}", slot.Level);

            SetType(slot);
            SetGrade(slot);
            SetEnchant(slot);
            
            SetHeroImage(slot, heroImagePos);
        }
        else
        {
            if (_heroSlot != null && !_heroSlot.IsEmpty())
                _heroSlot.Clear();

            HideAllInfo();
        }
    }

    /// <summary>
    /// Loads the network hero into the stored slot and reuses Setup. A null hero takes the empty
    /// path and hides the widget, and fair mode is always off here.
    /// </summary>
    public void Setup(eNetData.Common.Hero hero)
    {
        HeroSlot slot = null;

        if(hero != null)
        {
            _heroSlot.Set(hero);
            slot = _heroSlot;
        }
        
        Setup(slot, false);
    }

    /// <summary>
    /// Starts a press: plays the button sound if enabled, clears the star display, and records the
    /// time and pointer position for OnReleaseSlot and Update.
    /// </summary>
    public void OnPressSlot()
    {
        if (_enableInput == false) return;

        if (_playPressSound == true)
            SoundManager.Instance.PlayEffectSound("menu_button", false);

        ClearStar();

            _isPressedSlot = true;
            _pressedTime = Time.time;
            _pressedPosition = Input.mousePosition;
    }

    /// <summary>
    /// Starts a press the same way as OnPressSlot but leaves the star display untouched.
    /// </summary>
    public void OnPressSlotForUIDetailInfo()
    {
        if (_enableInput == false) return;

        if (_playPressSound == true)
            SoundManager.Instance.PlayEffectSound("menu_button", false);

        {
            _isPressedSlot = true;
            _pressedTime = Time.time;
            _pressedPosition = Input.mousePosition;
        }
    }

    /// <summary>
    /// A release within 0.35 s of the press on a non-empty slot calls the click callback, if one is
    /// set and CheckClickRange accepts the pressed position. For example, a press at 10.00 and a
    /// release at 10.30 gives 0.30 and fires; a release at 10.40 gives 0.40 and does nothing. The
    /// press state is reset in every case.
    /// </summary>
    public void OnReleaseSlot()
    {
        if (_enableInput == true && _isPressedSlot == true)
        {
            if (!_heroSlot.IsEmpty())
            {
                float deltaTime = Time.time - _pressedTime;
                if (deltaTime <= 0.35f)
                {
                    if (_onClick != null && UIUtils.CheckClickRange(_pressedPosition) == true)
                        _onClick(this);
                }
            }
        }

        _isPressedSlot = false;
        _pressedTime = 0f;
        _pressedPosition = Vector3.zero;
    }

    public void SetClickCallback(HeroSlotImage_Long_ClickCallback cb)
    {
        _onClick = cb;
    }

    /// <summary>
    /// Hold detection: once a press on a filled slot has lasted 0.5 s and CheckClickRange still
    /// accepts its position, an info popup opens. A release between 0.35 and 0.5 s therefore
    /// triggers neither the tap nor the hold action.
    /// </summary>
    void Update()
    {
        if (_isFairMode == true)
            ClearStar();

        if (_enableInput == false || _isPressedSlot == false)
            return;

        if (_heroSlot.IsEmpty())
            return;

        float deltaTime = Time.time - _pressedTime;
        if (deltaTime < 0.5f) return;   // 최소한의 입력 tick 체크

        if (UIUtils.CheckClickRange(_pressedPosition) == false)
            return;

        if (_isEnemy == true)
        {
            UIManager.Instance.OpenTargetHeroInfo(_heroSlot);
        }
        else
        {
            if (_isFairMode == false)
            {
                // Own heroes are looked up in the inventory by id, so the popup gets the
                // inventory's slot. A missing id only logs a message.
                HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(_heroSlot.HeroID);
                if (slot != null)
                    UIManager.Instance.OpenHeroInfo(_parent, slot);
                else
                    Debug.DebugLog("HeroSlot heroSlot == null");
            }
            else
            {
                // Fair mode shows a hero built from the id alone: level 50, grade 4, enchant 6,
                // every skill at level 50 and no equipment, instead of the owned hero's real
                // values.
                var slot = _heroSlot;
                slot = new HeroSlot();
                slot.Set(_heroSlot.HeroID);

                slot.Level = 50;
                slot.Grade = 4;
                slot.EnchantLevel = 6;

                SkillSlot skillSlot = null;
                eNetData.Common.Skill skillInfo = null;
                int skill_idx = -1;
                for (int i = 0; i < slot.Skills.Length; i++)
                {
                    skillSlot = slot.Skills[i];

                    // Skill positions 0 to 3 map to passive 1, active 1, passive 2 and active 2
                    // from the hero's info.
                    if (i == 0)
                        skill_idx = slot.SlotHeroInfo.GetPassiveSkill_1();
                    else if (i == 1)
                        skill_idx = slot.SlotHeroInfo.GetActiveSkill_1();
                    else if (i == 2)
                        skill_idx = slot.SlotHeroInfo.GetPassiveSkill_2();
                    else if (i == 3)
                        skill_idx = slot.SlotHeroInfo.GetActiveSkill_2();


                    skillInfo = new eNetData.Common.Skill();
                    skillInfo.SkillIDX = skill_idx;
                    skillInfo.Level = 50;
                    skillSlot.Set(skillInfo);
                }

                

                // Every equipment slot is cleared, so the preview has no equipment.
                foreach (var item in slot.EquipItems)
                    item.Clear();

                if (slot != null)
                    UIManager.Instance.OpenTargetHeroInfo(slot);
                else
                    NSDebug.DebugLog("HeroSlot heroSlot == null");
            }
        }

        // Clearing the press here stops the following OnReleaseSlot from also firing the tap
        // callback after a hold.
        _isPressedSlot = false;
        _pressedTime = 0f;
    }

    /// <summary>
    /// Returns 0 only when the stored slot reference is null. An empty slot reports its own HeroID.
    /// </summary>
    public int GetHeroID()
    {
        if (_heroSlot == null)
            return 0;

        return _heroSlot.HeroID;
    }
}
