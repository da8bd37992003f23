/*
 * Builds one HeroSlotUI for each user and enemy unit at Init and keeps the slots in step with the
 * battle. It marks the controlled and next units, hides dead units' cooldown gauges on turn enter,
 * and passes HP and death updates to the matching slot, found by reference. UpdateUI switches
 * between the my-side and opponent control objects, plays a 3-second banner when one becomes
 * active, and then updates every slot so their markers follow the show/hide state. The show/hide
 * button slides the strip and saves the choice to local options.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ns;

public class TurnUI : BattleUI_Element {
	public GameObject 	CharImaPre;

    public UILabel _userNameLb;
    public UILabel _enemyUsernameLb;


    public GameObject _myControlUIObj;
	public GameObject _opponentControlUIObj;

    public GameObject _MY_TURN_UIobj;
    public GameObject _ENEMY_TURN_UIobj;


    public Transform _charImgParent;
	public Transform _buttonSprite;
    bool _charImgShow;
	/// <summary>
	/// Starting y of the strip, read after the slots are created. SlideCharImages returns here when
	/// hiding.
	/// </summary>
	float _charImgParentOrigY;

	/// <summary>
	/// Slot x is (_xOffset + i * _xSpacing), mirrored to negative x for users. With the defaults,
	/// the third user slot (i = 2) lands at -(75 + 132) = -207.
	/// </summary>
	public float _xOffset = 75f;
	public float _xSpacing = 66f;

	/// <summary>
	/// All slots in creation order. The two lists below split the same slots by faction, and their
	/// indices are the per-faction indices ReplaceOrAddUnit uses.
	/// </summary>
	List<HeroSlotUI> _charImaList = new List<HeroSlotUI>();

	List<HeroSlotUI> _charImaList_user = new List<HeroSlotUI>();
	List<HeroSlotUI> _charImaList_enemy = new List<HeroSlotUI>();

	public List<HeroSlotUI> heroSlotUIList { get { return _charImaList; } }
	public bool charImgShow { get { return _charImgShow; } }

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, null);
		
		InitCharImageList();

		// Turn markers can be set only after the slots exist. The strip starts in its hidden
		// state.
		UpdateTurnActivation();
        UpdateNextActivation();

		_userNameLb.gameObject.SetActive(false);
		_enemyUsernameLb.gameObject.SetActive(false);

		_charImgShow = false;
		_charImgParentOrigY = _charImgParent.localPosition.y;
	}

	void InitCharImageList() {
		int i = 0;
		foreach(Unit user in GameManager.Instance._userUnits) {
			CreateCharImage(i, user, false);
			i++;
		}

		i = 0;
		foreach(Unit enemy in GameManager.Instance._enemyUnits) {
			CreateCharImage(i, enemy, true);
			i++;
		}
	}

	void CreateCharImage(int i, Unit u, bool isEnemy) {
		float sign = isEnemy ? 1f : -1f;
		
		GameObject charImaObj = (GameObject)GameObject.Instantiate(CharImaPre, new Vector3(0f, 0f,0f), Quaternion.Euler(new Vector3()));

		charImaObj.transform.parent = _charImgParent;
		charImaObj.transform.localScale = CharImaPre.transform.localScale;
		charImaObj.transform.localPosition = new Vector3((_xOffset + i * _xSpacing) * sign, -2f);

		HeroSlotUI charIma = charImaObj.GetComponent<HeroSlotUI>();
		charIma.Init(_battleUI);

		charIma.SetUnit(u, i == 0 ? true : false);
		_charImaList.Add(charIma);

		if (!isEnemy) _charImaList_user.Add(charIma);
		else _charImaList_enemy.Add(charIma);
	}

	public override void SetActive(bool active) {
		base.SetActive(active);

		// Control objects follow the active state only while the element is toggled on.
		if (!_toggled) return;

		_myControlUIObj.SetActive(active);
		_opponentControlUIObj.SetActive(active);


	}

	public override void Toggle(bool on) {
		base.Toggle(on);
		_myControlUIObj.SetActive(on);
		_opponentControlUIObj.SetActive(on);
	}

	/// <summary>
	/// Dead units keep no cooldown gauge; then the turn and next markers move to the new units.
	/// </summary>
	public override void OnTurnEnter() {
		foreach (HeroSlotUI u in _charImaList) {
			if (u._unit._stageMgr.state == UnitStateId.DEAD) {
				u._turnCoolTimeGauge.gameObject.SetActive(false);
			}
		}

		UpdateTurnActivation();
        UpdateNextActivation();
	}

    public override void UpdateUI() {

        Unit curControlledUnit = TurnManager.Instance.GetControlledUnit();

        // In real-time PvP, the side shown is decided by who holds control; otherwise it is
        // decided by whether the controlled unit is an enemy.
        bool isMyControlInP2P = false;
        GameManager gameManager = GameManager.Instance;
        if (gameManager._isRealTimePvP) {
            isMyControlInP2P = gameManager.IsMyControlInP2P();
        }

        bool show_my_side = false;
        if (gameManager._isRealTimePvP) {
            show_my_side = isMyControlInP2P;
        }
        else {
            show_my_side = !curControlledUnit.GetIsEnemy();
        }


        // Objects change only on a transition. Each coroutine receives the new active state, so
        // only the side becoming active plays its 3-second banner.
        if (show_my_side) {
            if (_myControlUIObj.activeSelf == false) {
                _myControlUIObj.SetActive(true);
                StartCoroutine(MyturnAnimStart(_myControlUIObj.activeSelf));
            }

            if (_opponentControlUIObj.activeSelf == true) {
                _opponentControlUIObj.SetActive(false);
                StartCoroutine(EnemyturnAnimStart(_opponentControlUIObj.activeSelf));
            }
        }
        else {
            if (_myControlUIObj.activeSelf == true) {
                _myControlUIObj.SetActive(false);
                StartCoroutine(MyturnAnimStart(_myControlUIObj.activeSelf));
            }
            if (_opponentControlUIObj.activeSelf == false) {
                _opponentControlUIObj.SetActive(true);
                StartCoroutine(EnemyturnAnimStart(_opponentControlUIObj.activeSelf));
            }
        }

		foreach (HeroSlotUI u in _charImaList) {            
            u.UpdateUI();
		}
	}

    /// <summary>
    /// Disabling every activation sprite ends any running HeroSlotUI.UpdateTurnActivation loop, and
    /// only then does the controlled unit's slot start a new one.
    /// </summary>
    void UpdateTurnActivation() {
        Unit curControlledUnit = TurnManager.Instance.GetControlledUnit();
        foreach(HeroSlotUI heroSlotUI in _charImaList) {
            heroSlotUI._activationSp.enabled = false;

            if (Object.ReferenceEquals(heroSlotUI._unit, curControlledUnit)) {
                StartCoroutine(heroSlotUI.UpdateTurnActivation());
            }
        }
    }

    void UpdateNextActivation()
    {
        Unit nextUnit = TurnManager.Instance.GetNextUnit();
        foreach (HeroSlotUI heroSlotUI in _charImaList)
        {
            heroSlotUI._nextDisplay.enabled = false;

            if (Object.ReferenceEquals(heroSlotUI._unit, nextUnit))
                heroSlotUI._nextDisplay.enabled = true;
        }
    }

	/// <summary>
	/// Runs on the BattleUI instance, so the animation is tied to that object rather than to this
	/// element. Only the first matching slot is updated.
	/// </summary>
	public void UpdateHpBar(Unit unit) {
		foreach (HeroSlotUI heroSlotUI in _charImaList) {
			if (Object.ReferenceEquals(heroSlotUI._unit, unit)) {
				BattleUI.Instance.StartCoroutine( heroSlotUI.UpdateHpBar() );
				break;
			}
		}
	}

	public void SetUnitDie(Unit unit) {
		foreach (HeroSlotUI heroSlotUI in _charImaList) {
			if (Object.ReferenceEquals(heroSlotUI._unit, unit)) {
				heroSlotUI.SetUnitDie();
				break;
			}
		}
	}

	public void RefreshTurnUI() {
	}

	/// <summary>
	/// The index counts within the unit's own faction. An existing slot is reused, revived and has
	/// its gauge set; otherwise a new slot is created at that position.
	/// </summary>
	public void ReplaceOrAddUnit(Unit unit, int index_in_EachFaction) {
		List<HeroSlotUI> charImaList = null;
		if (unit.GetIsEnemy() == false) charImaList = _charImaList_user;
		else charImaList = _charImaList_enemy;

		if (index_in_EachFaction < charImaList.Count) {
			charImaList[index_in_EachFaction].SetUnit(unit, index_in_EachFaction == 0 ? true : false);
			charImaList[index_in_EachFaction].SetUnitDie(false);
			StartCoroutine( charImaList[index_in_EachFaction].UpdateHpBar() );
		}
		else {
			CreateCharImage(index_in_EachFaction, unit, unit.GetIsEnemy());
		}
	}

	/// <summary>
	/// Returns true when any user slot shows the dead marker.
	/// </summary>
	public bool User_AvailableSlot_Remains() {
		bool availableSlotRemains = false;
		foreach (HeroSlotUI heroSlotUI in _charImaList_user) {
			if (heroSlotUI._deadSp.enabled == true) {
				availableSlotRemains = true;
				break;
			}
		}
		return availableSlotRemains;
	}

	/// <summary>
	/// Clears _clicked on every slot except the clicked one; the clicked slot's own flag is not
	/// changed here.
	/// </summary>
	public void OnCharImageClicked(HeroSlotUI clickedCharImg) {
		foreach (HeroSlotUI u in _charImaList_user) {
			if (!Object.ReferenceEquals(u, clickedCharImg)) {
				u._clicked = false;
			}
		}

		foreach (HeroSlotUI u in _charImaList_enemy) {
			if (!Object.ReferenceEquals(u, clickedCharImg)) {
				u._clicked = false;
			}
		}
	}

	/// <summary>
	/// Returns null when no slot holds the unit.
	/// </summary>
	public HeroSlotUI GetHeroSlotUI(Unit unit) {
		HeroSlotUI retUI = null;

		foreach (HeroSlotUI ui in _charImaList) {
			if (Object.ReferenceEquals(ui._unit, unit)) {
				retUI = ui;
				break;
			}
		}

		return retUI;
	}

	/// <summary>
	/// Flips the state, saves it to the LocalDB options, turns the button sprite by 180 degrees and
	/// slides the strip.
	/// </summary>
	public void OnClickShowHideButton() {
		_charImgShow = !_charImgShow;
        LocalDB.Instance.Option.BattleTurnUI = _charImgShow;

		Vector3 euler = _buttonSprite.localRotation.eulerAngles;
		euler.z += 180f;
		_buttonSprite.localRotation = Quaternion.Euler(euler);

		StartCoroutine( SlideCharImages(_charImgShow) );
	}

    /// <summary>
    /// Over 0.3 seconds of unscaled time, moves the strip to y 0 when showing and back to the
    /// original y when hiding. Lerp clamps the last step, so the strip ends exactly at the target.
    /// </summary>
    IEnumerator SlideCharImages(bool show) {
        float elapsed = 0f;
        float duration = 0.3f;
        float startY = _charImgParent.localPosition.y;
        float endY = show ? 0f : _charImgParentOrigY;
        Vector3 pos = _charImgParent.localPosition;

        while (elapsed < duration) {
            elapsed += Time.unscaledDeltaTime;
            pos.y = Mathf.Lerp(startY, endY, elapsed / duration);
            _charImgParent.localPosition = pos;
            yield return null;
        }
	}


    /// <summary>
    /// With false the coroutine ends at once; with true it shows the banner for 3 seconds.
    /// </summary>
    IEnumerator MyturnAnimStart(bool active) {
        if (active) {
            _MY_TURN_UIobj.SetActive(true);
            yield return new WaitForSeconds(3f);
            _MY_TURN_UIobj.SetActive(false);
        }
    }
    IEnumerator EnemyturnAnimStart(bool active) {
        if (active) {
            _ENEMY_TURN_UIobj.SetActive(true);
            yield return new WaitForSeconds(3f);
            _ENEMY_TURN_UIobj.SetActive(false);
        }
    }
}
