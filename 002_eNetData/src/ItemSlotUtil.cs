/*
 * Static helpers that turn item data into display values: a slot color per grade, the name text
 * per option type, and option totals that grow with enchant level. Every option total comes from
 * one formula, base plus per-enchant value times enchant count. That formula is applied to an
 * item's two fixed options, to an option list, or summed over socketed items. Null inputs give the
 * Normal color, zero or an empty name.
 */
using System.Collections.Generic;

using UnityEngine;

using eNetData;

public static class ItemSlotUtil
{
	/// <summary>
	/// RGBA components in the 0 to 1 range that Unity's Color uses.
	/// </summary>
	private static Color _slotColor_Normal		= new Color( 0.68f,	0.68f,	0.68f,	1f );
	private static Color _slotColor_Magic		= new Color( 0f,	0.86f,	0f,		1f );
	private static Color _slotColor_Rare		= new Color( 0f,	0.5f,	1f,		1f );
	private static Color _slotColor_Unique		= new Color( 0.62f,	0f,		0.94f,	1f );
	private static Color _slotColor_Legend		= new Color( 1f,	0.12f,	0.12f,	1f );
	private static Color _slotColor_Immortal	= new Color( 1f,	0.49f,	0f,		1f );

	/// <summary>
	/// Grades without their own case, including None, fall back to the Normal gray.
	/// </summary>
	public static Color GetSlotColor( eItemGrade grade )
	{
		switch ( grade )
		{
		case eItemGrade.Normal:		return _slotColor_Normal;
		case eItemGrade.Magic:		return _slotColor_Magic;
		case eItemGrade.Rare:		return _slotColor_Rare;
		case eItemGrade.Unique:		return _slotColor_Unique;
		case eItemGrade.Legend:		return _slotColor_Legend;
		case eItemGrade.Immortal:	return _slotColor_Immortal;
		default:					return _slotColor_Normal;
		}
	}
	public static Color GetSlotColor( ItemInfo item )
	{
		// A null item maps to None, which the switch above turns into the Normal color.
		eItemGrade grade = ( item != null ) ? item.grade : eItemGrade.None;
		return GetSlotColor( grade );
	}

	public static Color GetDefaultSlotColor()
	{
		return GetSlotColor( eItemGrade.Normal );
	}

	/// <summary>
	/// Returns true only for the eight P_ option types listed; every other type, including the flat
	/// ones, returns false.
	/// </summary>
	public static bool IsPercentOptionValue( eItemOption optType )
	{
		switch ( optType )
		{
		case eItemOption.P_PhysicalDamage:
		case eItemOption.P_SkillDamage:
		case eItemOption.P_PhysicalDefense:
		case eItemOption.P_SkillDefense:
		case eItemOption.P_HP:
		case eItemOption.P_Critical:
		case eItemOption.P_Evade:
		case eItemOption.P_CriticalDamage:
			return true;
		default:
			return false;
		}
	}

	public static eItemOption GetOption1_Type( ItemInfo item	)
	{
		return ( item != null ) ? item.option1_type : eItemOption.None;
	}

	public static eItemOption GetOption2_Type( ItemInfo item )
	{
		return ( item != null ) ? item.option2_type : eItemOption.None;
	}

	/// <summary>
	/// enchant is the enchant count passed into GetOptionValue; a null item gives 0.
	/// </summary>
	public static int GetOption1_Value( ItemInfo item, int enchant )
	{
		return ( item != null ) ? GetOptionValue( item.option1_value, item.option1_enchantValue, enchant ) : 0;
	}

	public static int GetOption2_Value( ItemInfo item, int enchant )
	{
		return ( item != null ) ? GetOptionValue( item.option2_value, item.option2_enchantValue, enchant ) : 0;
	}

	/// <summary>
	/// Linear in enchant count: base 10, 2 per enchant and 3 enchants give 10 + 2 * 3 = 16.
	/// </summary>
	public static int GetOptionValue( int baseValue, int enchantValue, int enchantCount )
	{
		return baseValue + enchantValue * enchantCount;
	}

	/// <summary>
	/// Adds the value of whichever of the item's two options has type opt. If both options carry
	/// that type, both values are added; if neither does, the result is 0.
	/// </summary>
	public static int GetOptionValue( ItemInfo item, eItemOption opt, int enchant )
	{
		if ( item == null )
			return 0;

		eItemOption opt1 = item.option1_type;
		eItemOption opt2 = item.option2_type;

		int result = 0;

		if ( opt == opt1 )
			result += GetOption1_Value( item, enchant );

		if ( opt == opt2 )
			result += GetOption2_Value( item, enchant );

		return result;
	}

	/// <summary>
	/// Adds the value of every non-empty entry of type opt, all at the same enchant count. None, a
	/// null list or an empty list gives 0.
	/// </summary>
	public static int GetOptionValue( List<ItemOptionData> options, eItemOption opt, int enchant )
	{
		int result = 0;

		if ( opt != eItemOption.None && options != null && options.Count > 0 )
		{
			for ( int i = 0; i < options.Count; i++ )
			{
				ItemOptionData data = options[i];

				if ( data == null || data.IsEmpty() )
					continue;

				if ( data.OptionType != opt )
					continue;

				result += ItemSlotUtil.GetOptionValue( data.OptionValue, data.EnchantValue, enchant );
			}
		}

		return result;
	}

	/// <summary>
	/// Each socket contributes through its own Info and its own EnchantLevel rather than a shared
	/// enchant count.
	/// </summary>
	public static int GetOptionValue( List<SocketItemSlot> items, eItemOption opt )
	{
		int result = 0;

		if ( opt != eItemOption.None && items != null && items.Count > 0 )
		{
			for ( int i = 0; i < items.Count; i++ )
			{
				SocketItemSlot slot = items[i];

				if ( slot == null || slot.IsEmpty() )
					continue;

				result += ItemSlotUtil.GetOptionValue( slot.Info, opt, slot.EnchantLevel );
			}
		}

		return result;
	}

	/// <summary>
	/// Looks up display text with StringUtil using a key made of ItemOption_ plus the enum name.
	/// Types not listed, such as None, return an empty string.
	/// </summary>
	public static string GetOptionName( eItemOption opt )
	{
		switch ( opt )
		{
		case eItemOption.PhysicalDamage:		return StringUtil.GetString( "ItemOption_PhysicalDamage" );
		case eItemOption.SkillDamage:			return StringUtil.GetString( "ItemOption_SkillDamage" );
		case eItemOption.PhysicalDefense:		return StringUtil.GetString( "ItemOption_PhysicalDefense" );
		case eItemOption.SkillDefense:			return StringUtil.GetString( "ItemOption_SkillDefense" );
		case eItemOption.HP:					return StringUtil.GetString( "ItemOption_HP" );
		case eItemOption.Critical:				return StringUtil.GetString( "ItemOption_Critical" );
		case eItemOption.Evade:					return StringUtil.GetString( "ItemOption_Evade" );
		case eItemOption.Damage:				return StringUtil.GetString( "ItemOption_Damage" );
		case eItemOption.Defense:				return StringUtil.GetString( "ItemOption_Defense" );
		case eItemOption.P_PhysicalDamage:		return StringUtil.GetString( "ItemOption_P_PhysicalDamage" );
		case eItemOption.P_SkillDamage:			return StringUtil.GetString( "ItemOption_P_SkillDamage" );
		case eItemOption.P_PhysicalDefense:		return StringUtil.GetString( "ItemOption_P_PhysicalDefense" );
		case eItemOption.P_SkillDefense:		return StringUtil.GetString( "ItemOption_P_SkillDefense" );
		case eItemOption.P_HP:					return StringUtil.GetString( "ItemOption_P_HP" );
		case eItemOption.P_Critical:			return StringUtil.GetString( "ItemOption_P_Critical" );
		case eItemOption.P_CriticalDamage:		return StringUtil.GetString( "ItemOption_P_CriticalDamage" );
		case eItemOption.P_Evade:				return StringUtil.GetString( "ItemOption_P_Evade" );
		case eItemOption.Skill1_LevelUp:		return StringUtil.GetString( "ItemOption_Skill1_LevelUp" );
		case eItemOption.Skill2_LevelUp:		return StringUtil.GetString( "ItemOption_Skill2_LevelUp" );
		case eItemOption.Skill3_LevelUp:		return StringUtil.GetString( "ItemOption_Skill3_LevelUp" );
		case eItemOption.Skill4_LevelUp:		return StringUtil.GetString( "ItemOption_Skill4_LevelUp" );
		default:								return string.Empty;
		}
	}

	/// <summary>
	/// A null item resolves to None and therefore to an empty name.
	/// </summary>
	public static string GetOption1_Name( ItemInfo item )
	{
		return GetOptionName( GetOption1_Type( item ) );
	}

	public static string GetOption2_Name( ItemInfo item )
	{
		return GetOptionName( GetOption2_Type( item ) );
	}
}
