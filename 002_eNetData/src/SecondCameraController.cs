/*
 * Caches its own Transform in Awake and exposes a camera plus a SecondCamera component.
 */
using UnityEngine;

public class SecondCameraController : MonoBehaviour
{
	[HideInInspector]
	public Transform cachedTransform;
	public Camera _cam;
	public SecondCamera _secondCamComp;

	private void Awake()
	{
		cachedTransform = transform;
	}
}
