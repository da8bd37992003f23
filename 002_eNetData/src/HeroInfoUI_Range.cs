/*
 * Shows a hero's attack and skill range icons. Awake hides the whole object. refresh hides every
 * sprite pair, then looks up the hero's data by ID. It then fills and shows up to three pairs in
 * list order: normal attack, skill 1, skill 2.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroInfoUI_Range : MonoBehaviour
{
	/// <summary>
	/// Each entry pairs a range sprite with a radius sprite, shown and hidden together.
	/// </summary>
	[System.Serializable]
	public class Range
	{
		public UISprite _attack;
		public UISprite _damage;

        public void setSprite(string spriteAttack, string spriteDamage)
        {
            _attack.spriteName = spriteAttack;
            _damage.spriteName = spriteDamage;
            setActive(true);
        }

		public void setActive(bool active)
		{
			_attack.gameObject.SetActive(active);
			_damage.gameObject.SetActive(active);
		}
	}
	
	public List<Range> _ranges = new List<Range>();

    /// <summary>
    /// These values are used as indexes into _ranges, so the inspector list order must match them.
    /// </summary>
    private enum eRange
    {
        Attack,
        Skil1,
        Skill2
    }

    void Awake()
    {
        gameObject.SetActive(false);
    }

	public void refresh(HeroSlot heroSlot)
	{
		// Everything is hidden first, so pairs past the third, or all of them when the lookup
		// fails, stay hidden.
		_ranges.ForEach(x => x.setActive(false) );
		NSDebug.Assert(heroSlot != null, "Failed HeroInfoUI_Range.refresh(), heroSlot is null");
        setRange(heroSlot);
	}

    private void setRange(HeroSlot heroSlot)
    {
        if (heroSlot == null)
        {
            NSDebug.DebugLog("heroSlot == null");
            return;
        }

        HeroInfo Hero = DbManager.Instance._data_hero.GetHeroInfo(heroSlot.HeroID);
        if (Hero != null && _ranges != null)
        {
            // Each slot is filled only if the list is long enough; with two entries, skill 2 is
            // skipped.
            if (_ranges.Count > (int)eRange.Attack)
            {
                _ranges[(int)eRange.Attack].setSprite(Hero.Normal_Attack_Range, Hero.Normal_Attack_Radius);
            }
            if (_ranges.Count > (int)eRange.Skil1)
            {
                _ranges[(int)eRange.Skil1].setSprite(Hero.Skill1_Range, Hero.Skill1_Radius);
            }
            if (_ranges.Count > (int)eRange.Skill2)
            {
                _ranges[(int)eRange.Skill2].setSprite(Hero.Skill2_Range, Hero.Skill2_Radius); 
            }
        }
        else
        {
            NSDebug.DebugLog("heroInfo == null || _ranges == null");
            return;
        }
    }
}
