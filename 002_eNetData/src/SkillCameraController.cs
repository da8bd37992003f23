/*
 * Caches its own Transform in Awake and exposes one camera reference.
 */
using UnityEngine;

public class SkillCameraController : MonoBehaviour
{
	[HideInInspector]
	public Transform cachedTransform;
	public Camera _cam;

	private void Awake()
	{
		cachedTransform = transform;
	}
}
