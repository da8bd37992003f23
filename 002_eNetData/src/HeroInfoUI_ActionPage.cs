/*
 * Declares a HeroInfoUI_Page subclass that adds no members of its own.
 */
using UnityEngine;
using eNetData.Common;

public class HeroInfoUI_ActionPage : HeroInfoUI_Page
{

}
