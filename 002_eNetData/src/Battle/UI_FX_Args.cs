using UnityEngine;

/// <summary>
/// Options for UIUtils.PlayFxUI_Eff: how long the effect stays (0 keeps the default).
/// </summary>
public class UI_FX_Args
{
	public GameObject _target;
	public float _duration;

	public UI_FX_Args(GameObject target)
	{
		_target = target;
	}
}
