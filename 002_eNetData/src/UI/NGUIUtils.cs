using UnityEngine;

/// <summary>
/// Tells whether the pointer is over an NGUI widget, so world input under the interface is skipped.
/// </summary>
public static class NGUIUtils
{
	/// <summary>
	/// True when the UI camera has an object under the pointer. Objects tagged ignoreTag do not
	/// count, so a screen-wide layer can let input pass through.
	/// </summary>
	public static bool IsHit(string ignoreTag = null)
	{
		GameObject hit = UICamera.hoveredObject;
		if (hit == null)
			return false;

		return string.IsNullOrEmpty(ignoreTag) || hit.tag != ignoreTag;
	}
}
