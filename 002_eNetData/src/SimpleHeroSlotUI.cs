/*
 * Holds inspector-assigned references to a compact hero slot's face, level, type, grade and
 * enchant widgets, with no behaviour of its own.
 */
using UnityEngine;

public class SimpleHeroSlotUI : MonoBehaviour
{
    public UISprite _heroFaceSp;

    public UILabel _levelLb;

    public UISprite _unitTypeSpNew;
    public UISprite _battleTypeSpNew;

    public UILabel _gradeLb;

    public UILabel _enchantLb;
}
