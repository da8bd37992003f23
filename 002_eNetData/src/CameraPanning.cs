/*
 * Pans the controller linearly from its current position to _endPos after switching the controller
 * to the SCROLL state. Progress grows by _panningSpeed per second, so a speed of 2 finishes in
 * half a second. Stop destroys the component.
 */
using UnityEngine;
using System.Collections;

public class CameraPanning : MonoBehaviour
{
	public float		_panningSpeed;
	public	Vector3		_endPos;

	private	BattleCameraController	_camCtrl;

	public void Play(BattleCameraController camCtrl)
	{
		_camCtrl = camCtrl;
		StartCoroutine(StartPanning());
	}

	IEnumerator StartPanning()
	{
		_camCtrl.ChangeState(BattleCamStateId.SCROLL, new BattleCamStateArgs_Scroll(Vector2.zero));

		Vector3		startPos	= _camCtrl.cachedTransform.position;
		float		lerp		= 0f;

		while (lerp < 1f)
		{
			lerp += Time.deltaTime * _panningSpeed;
			_camCtrl.cachedTransform.position = Vector3.Lerp(startPos, _endPos, lerp);
			yield return null;
		}
	}

	public void	Stop()
	{
		Destroy(this);
	}
}
