// Stand-in for NGUI's UIAtlas and UISpriteData: a list of named sprites with their sizes.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sp in spriteList)
		{
			if (sp != null && sp.name == name) return sp;
		}
		return null;
	}
}
