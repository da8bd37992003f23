/*
 * Fills a hero card from a HeroInfo record: illustration, localized name, a level line, cost, a
 * row of stars and an element icon. The star row is driven by two counts looked up from the hero
 * grade table by grade_index. The maximum grade sets how many stars show, and the first grade sets
 * how many use the filled sprite. Stars are placed 28 units apart, centered on x = 0. SetColor
 * separately tints the listed widgets.
 */
using UnityEngine;

public class HeroCardUI : wUIElement
{
    public UIWidget[]       _coloringWigests;   //Coloring 해야되는 UIWidget 들.
    public UITexture        _heroIllustSp;      //영웅 실루엣
    public UILabel          _nameLb;            //영웅 이름
    public UILabel          _levelLb;           //영웅레벨
    public UILabel          _costLb;            //영웅코스트
    public UISprite[]       _startSpList;       //별 이미지 스프라이트. grade 수만큼 활성화.
    public UISprite         _unitTypeSp;        //유닛 타입

    public string           _starSpName        = "Card_class_icon_base";           //grade_index에 해당하는 별만큼
    public string           _starBgSpName      = "Card_class_icon_bg";             //MAX grade_index에 해당하는만큼 활성화 해주는 스프라이트.

    public void SetColor(Color color)
    {
        foreach (UIWidget wigest in _coloringWigests)
        {
            wigest.color = color;
        }
    }

    public void SetHeroInfo(HeroInfo heroInfo)
    {
        if (heroInfo == null)
        {
            // A null record leaves the card showing whatever it showed before.
            return;
        }

        UIUtils.SetHeroIllust_Tex(_heroIllustSp, heroInfo.image_card1);
        _nameLb.text = StringUtil.GetString(heroInfo.name); 
        _levelLb.text = string.Format("Lv. {0}/{1}", Random.Range(1, 6), heroInfo.max_level);
        
        _costLb.text = heroInfo.cost.ToString();
        //star 이미지 활성화 초기화
        foreach (UISprite _startSp in _startSpList)
        {
            _startSp.gameObject.SetActive(false);
        }
        int max_grade_cnt = DbManager.Instance._data_Hero_Grade.GetMaxGrade(heroInfo.grade_index);

        // Each slot up to the maximum grade is first shown with the background sprite. The next
        // loop and the final layout loop overwrite these sprite names.
        for (int starCnt = 0; starCnt < max_grade_cnt; starCnt++)
        {
            _startSpList[starCnt].gameObject.SetActive(true);
            _startSpList[starCnt].spriteName = _starBgSpName;
        }

        int first_grade_cnt = DbManager.Instance._data_Hero_Grade.GetFirstGrade(heroInfo.grade_index);
        for (int starCnt = 0; starCnt < first_grade_cnt; starCnt++)
        {
            if (_startSpList[starCnt].gameObject.activeSelf == false)
                _startSpList[starCnt].gameObject.SetActive(true);
            _startSpList[starCnt].spriteName = _starSpName;
        }

        const float star_size = 28f;
        float posX = 0;
        // Centering example: with 5 stars, posX starts at -(4 * 28 / 2) = -56, giving x = -56,
        // -28, 0, 28, 56. With 0 or 1 star it starts at 0.
        if (max_grade_cnt >= 2)
        {
            posX -= ((max_grade_cnt - 1) * star_size / 2);
        }

        int star_index = 0;
        UISprite sp = null;
        for (int starCnt = 0; starCnt < _startSpList.Length; starCnt++)
        {
            star_index = starCnt + 1;
            sp = _startSpList[starCnt];
            sp.transform.localPosition = new Vector3(posX, sp.transform.localPosition.y, sp.transform.localPosition.z);
	        // Positions 7 and up use the second icon set. In each set, the _1 sprite goes to
	        // positions up to the first grade count and _2 to the rest. Example: first grade 3 and
	        // maximum 8 give positions 1 to 3 Icon_Star1_1, 4 to 6 Icon_Star1_2, and 7 and 8
	        // Icon_Star2_2.
	        if(star_index >= 7)
	        {
	            sp.spriteName = first_grade_cnt >= star_index ? "Icon_Star2_1" : "Icon_Star2_2";
	        }
	        else
	        {
                sp.spriteName = star_index <= first_grade_cnt ? "Icon_Star1_1" : "Icon_Star1_2";
	        }
            
            // This final pass sets visibility for every slot in the array, hiding those past the
            // maximum grade, and its sprite names replace those set by the earlier loops.
            sp.gameObject.SetActive(star_index <= max_grade_cnt);
            posX += star_size;
        }

        _unitTypeSp.gameObject.SetActive(true);
        
        // Unit types with no case get an empty sprite name, while the icon object stays active.
        switch ((eUnitType) heroInfo.unit_type)
	        {
		        case eUnitType.FIRE:
                    _unitTypeSp.spriteName = "Base_Icon_Fire";
			        break;
                case eUnitType.WATER:
                    _unitTypeSp.spriteName = "Base_Icon_Water";
			        break;
                case eUnitType.NATURE:
                    _unitTypeSp.spriteName = "Base_Icon_nature";
			        break;
                case eUnitType.DARK:
                    _unitTypeSp.spriteName = "Base_Icon_Dark";
			        break;
                case eUnitType.LIGHT:
			        _unitTypeSp.spriteName = "Base_Icon_Light";
                    break;
                default:
                    _unitTypeSp.spriteName = string.Empty;
                    break;
	        }
    }
}
