// Stand-in for NGUI's UITextList and UITooltip: a label that keeps the last paragraphs added, and the tooltip label scripts show and hide.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	/// <summary>How many paragraphs are kept; the oldest go first.</summary>
	public int paragraphHistory = 100;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}

public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;

	public UILabel text;

	void Awake() { mInstance = this; }

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	/// <summary>Shows the text in the scene's tooltip; null or empty hides it.</summary>
	public static void Show(string tooltipText)
	{
		if (mInstance == null || mInstance.text == null) return;
		bool visible = !string.IsNullOrEmpty(tooltipText);
		mInstance.text.text = visible ? tooltipText : "";
		mInstance.text.alpha = visible ? 1f : 0f;
	}
}
