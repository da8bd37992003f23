/*
 * Holds an atlas texture, its material and a list of named sprite rectangles, and looks up a
 * sprite's rectangle by exact name.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class SpriteInfo
{
	public string _name;
	public Rect _rect;
}

public class Atlas : ScriptableObject
{
	public Texture		_atlasImage;
	public Material		_material;
	public List<SpriteInfo> _spriteList;
	[HideInInspector]
	public int 			_padding;

    public Rect GetRect(string spriteName)
	{
		foreach(SpriteInfo info in this._spriteList)
		{
			if(info._name == spriteName)
			{
				return info._rect;
			}
		}

		// A name with no match yields an all-zero rect rather than an error.
		return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	}	
}
