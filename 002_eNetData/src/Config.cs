/*
 * Holds display settings in a singleton obtained through Single<Config>: a 1280x720 reference
 * resolution, a scale factor derived from it, and conquest map zoom values computed from the
 * screen size at creation.
 */
using UnityEngine;

using ns;

public class Config : ISingleton
{
	public static Config Instance { get { return Single<Config>.Instance; } }
	private string	_dataPath = string.Empty;
	
	float _conquestMapScale = 1f;
	float _conquestMapZoomSpeed;

	public override void OnCreate()
	{
		_conquestMapScale = 0.7f;
		Vector2 pos1 = new Vector2(0f, 0f);
		Vector2 pos2 = new Vector2(Screen.width, Screen.height);
		float dist = Mathf.Abs(Vector2.Distance(pos1, pos2));
		// The speed is two thirds of the screen diagonal; for example, 1280x720 has a diagonal of
		// about 1468.6, giving about 979.1.
		_conquestMapZoomSpeed = dist - dist / 3f;
	}

	public string DataPath
	{
		get
		{
			if (_dataPath.Length <= 0)
			{
				_dataPath = Application.dataPath + "/Resources/GameData/";
			}

			return _dataPath;
		}
	}

	// 기본 해상도
	public static Vector2 GetBaseResolution()
	{
		return new Vector2(1280, 720);
	}
	
	// 기본 해상도 기준으로 보정될 스케일 값
	public float GetResizeScale()
	{
		float baseH = 720f;	// 기준 해상도
		float baseW = 1280f;	// 기준 해상도
		float rate = baseW / baseH;

		float ratio = (float)Screen.width / (float)Screen.height;

		float finalScale = Screen.width/ baseW;
		
		// A screen at least as wide as 16:9 scales by height and a narrower one scales by width;
		// for example, 2560x1080 gives 1080 / 720 = 1.5.
		if(ratio >= rate)
		{
			finalScale = (float)Screen.height/ (float)baseH;
		}
		else
		{
			finalScale =  (float)Screen.width/ (float)baseW;
		}
		return finalScale;
	}

	public float ConquestMapZoomSpeed
	{
		get { return _conquestMapZoomSpeed; }
		set { _conquestMapZoomSpeed = value; }
	}

	public float ConquestMapScale
	{
		get { return _conquestMapScale; }
		set
		{
			// Values are kept between 0.4325 and 0.7, the starting scale.
			_conquestMapScale = Mathf.Clamp(value, 0.4325f, 0.7f);
		}
	}

	
	
	public void SetResolution()
	{
		// The height uses integer division; for example, a width of 1366 gives 1366 / 16 = 85,
		// times 9 = 765.
		Screen.SetResolution(Screen.width, Screen.width/16*9, true);		// 기본적 해상도 설정
	}
}
