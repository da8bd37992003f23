using UnityEngine;

/// <summary>
/// Particle effect shown inside a scroll panel. Initialize takes the panel, the UI scale factor
/// and the UI root, and draws the particles just above the panel's widgets.
/// </summary>
public class ParticleSystemClipper : MonoBehaviour
{
	public void Initialize(object[] param)
	{
		UIPanel panel = (param != null && param.Length > 0) ? param[0] as UIPanel : null;
		if (panel != null)
			UIUtils.ChangeSortingOrder(gameObject, panel.sortingOrder + 1);
	}
}
