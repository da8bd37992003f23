/*
 * Fills a hero info panel from a HeroSlot, setting name, enchant, level, grade stars and type
 * icons. Each widget is checked for null and skipped when unassigned, and a null slot leaves the
 * panel unchanged.
 */
using UnityEngine;
using eNetData.Common;

public class LoadingHeroInfoUI : wUIElement
{
	public UILabel		HeroName;
	public UILabel		HeroEnchant;
	public UILabel		HeroLevel;

	public GameObject	HeroGrade;

	public UISprite		NameBack;
	public UISprite		HeroAttribute;
	public UISprite		AttributeBack;
	public UISprite		BattleTypeIcon;
	public UISprite		EnchantBack;
	public UISprite		LevelBack;
	
	public void setItem(HeroSlot Hero)
	{
		if (Hero != null)
		{
			if( HeroName != null )
			{
				HeroName.text = Hero.HeroName.ToString();
			}
			if( HeroEnchant != null )
			{
                HeroEnchant.text = string.Format("{0}", Hero.EnchantLevel);
			}
			if (HeroLevel != null)
			{
				HeroLevel.text = string.Format("Lv.{0}", Hero.Level);
			}
			
			// A grade of 0 skips the star display entirely, leaving any earlier stars in place.
			if (Hero.Grade != 0 && HeroGrade != null)
			{
				ClearStar();

                // GradeIndex 10 or below uses the first star sprite and anything higher uses the
                // second. UpdateGrade then lays out Hero.Grade stars starting from the HeroGrade
                // object's local position.
                if (Hero.GradeIndex <= 10)
                    HeroGrade.GetComponent<UISprite>().spriteName = GradeStar1;
                else
                    HeroGrade.GetComponent<UISprite>().spriteName = GradeStar2;

				UpdateGrade(HeroGrade, Hero.Grade, HeroGrade.transform.localPosition.x, HeroGrade.transform.localPosition.y, 30.0f, false);				
			}

			if(BattleTypeIcon != null)
            {
                BattleTypeIcon.spriteName = Hero.GetBattleTypeIcon();
            }

            if (HeroAttribute != null)
            {
                HeroAttribute.spriteName = Hero.GetUnitTypeIcon(false);
            }
		}
	}

}
