// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they keep their state (colour, size, depth, text, sprite, texture); nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	Transform mTrans;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans;
		}
	}
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";

	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	static readonly Regex urlTag = new Regex(@"\[url=([^\]]*)\]", RegexOptions.IgnoreCase);

	/// <summary>
	/// The link of the [url=...] tag at a point. No glyphs are laid out here, so the point cannot pick
	/// among links: the first link of the text is the one at any point; null when there is none.
	/// </summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Match m = urlTag.Match(mText);
		return m.Success ? m.Groups[1].Value : null;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";
	[SerializeField] protected float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>The atlas entry of the sprite name, or null.</summary>
	public UISpriteData GetAtlasSprite()
	{
		if (mAtlas == null || string.IsNullOrEmpty(mSpriteName)) return null;
		return mAtlas.GetSprite(mSpriteName);
	}

	/// <summary>True when the atlas holds the sprite.</summary>
	public bool isValid { get { return GetAtlasSprite() != null; } }

	/// <summary>Sizes the widget to its sprite.</summary>
	public void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
