/*
 * Jitters the controller around the position captured by Play, adding a random offset within
 * _shake_intensity each frame while drifting toward _offset as time passes. It then destroys
 * itself once _shake_duration has elapsed.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	BattleCameraController	_camCtrl;

	// 항상 회전하고 있기 때문에 요렇게 변수를 추가
	Vector3		_basePosition =	Vector3.zero;
	public Vector3 _offset = Vector3.zero;

	Vector3		_originPosition;
	float		_shake_elapsed;

	public float		_shake_duration = 0.3f;
	public float		_shake_intensity = 0.2f;

	void Update()
	{
		// A zero or negative duration skips everything, including self-destruction.
		if (_shake_duration <= 0f)
			return;

		_basePosition = Vector3.Lerp(Vector3.zero, _offset, _shake_elapsed / _shake_duration);

		if (enabled == true)
		{
			if (_shake_elapsed < _shake_duration)
			{
				_camCtrl.cachedTransform.position = (_basePosition + _originPosition) + Random.insideUnitSphere * _shake_intensity;

				_shake_elapsed += Time.deltaTime;
			}
		}

		if (_shake_elapsed >= _shake_duration)
			Destroy(this);
	}

	public void Play(BattleCameraController camCtrl)
	{
		_camCtrl = camCtrl;
		Shake();
	}

	void Shake()
	{
		_originPosition = transform.position;
	}
}
