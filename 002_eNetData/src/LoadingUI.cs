/*
 * Shows the loading screen: a random tip, plus the illustration, name and grade stars of a given
 * hero. The single instance is found lazily through Inst and survives scene loads, so it stays
 * visible while the next scene loads.
 */
using UnityEngine;
using ns;

using System.Text;


public class LoadingUI : MonoBehaviour
{
	[HideInInspector]
	public static LoadingUI _instance = null;

	public Camera _camera = null;

	//Image
	public UITexture _heroImage = null;
	
	//Text
	public UILabel _heroName = null;

	public UISprite[] _heroGrade;

    public UILabel _tipLb = null;
    
    /// <summary>
    /// Searches the scene only while no instance is cached, and returns null after logging when
    /// none exists.
    /// </summary>
    public static LoadingUI Inst
	{
		get
		{
			if (null == _instance) 
			{
				_instance = FindObjectOfType(typeof(LoadingUI)) as LoadingUI;
				if (null == _instance)
				{
					NSDebug.DebugLog("Fail to get LoadingUI Instance");
                }
			}
			return _instance;
		}	
	}

	void Awake()
	{
		// Keeps the loading UI alive across the level load that scLoading starts.
		DontDestroyOnLoad(gameObject);
	}

	public void SetCameraScale()
	{
		float resizeScale = Single<Config>.Instance.GetResizeScale();
		_camera.transform.localScale = new Vector3(resizeScale, resizeScale, resizeScale);
	}
    
    private void SetHeroGrade( HeroInfo info )
	{
		if (info == null)
			return;

		
		//Grade
        int grade = DbManager.Instance._data_Hero_Grade.GetMaxGrade(info.grade_index);
		// Grade sprites are shown up to the max grade and hidden after it. For example, a max
		// grade of 3 with five sprites activates indices 0 to 2 and hides 3 and 4.
		for (int i = 0; i < _heroGrade.Length; i++)
		{
			if (_heroGrade[i] != null)
			{
				_heroGrade[i].gameObject.SetActive(i < grade);
			}
		}
	}

	public void SetHero(HeroInfo info)
	{
		// A new tip is picked on every call, even when no hero is given.
		string embedKey = DbManager.Instance._data_Tip.GetRandomTip().Tip_StringKey;
		_tipLb.text = StringUtil.GetString(embedKey);

		if (info != null)
		{
            // Prefers the second card image and falls back to the first when the second is empty.
            string imgPath = string.IsNullOrEmpty(info.image_card2) ? info.image_card1 : info.image_card2;
			UIUtils.SetHeroIllust_Tex(_heroImage, imgPath);
			_heroImage.gameObject.SetActive(true);

			//문구 표시
			_heroName.text = StringUtil.GetString(info.name);
			_heroName.gameObject.SetActive(true);

            SetHeroGrade(info);
		}
		else
		{
			_heroName.gameObject.SetActive(false);

			_heroImage.gameObject.SetActive(false);

			//Grade
			for (int i = 0; i < _heroGrade.Length; i++)
			{
				_heroGrade[i].gameObject.SetActive(false);
			}
		}
	}
}
