/*
 * Base UI element for a hero info page that keeps the slot passed to SetHero for subclasses.
 */
using UnityEngine;



public class HeroInfoUI_Page : wUIElement
{
	protected HeroSlot _heroSlot;

	public HeroInfoUI_Page()
	{
	}

	public void SetHero(HeroSlot slot)
	{
		_heroSlot = slot;
	}
}
