/*
 * Each frame, while its renderer is enabled, turns the object to face along the main camera's
 * view, using upVector rotated by the camera as its up direction.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;
    public Vector3 upVector;
	public Renderer m_render;

    void Start()
    {
        m_Camera = Camera.main;
    }

    void Update()
    {
		if(m_render.enabled)
		{
        	transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * upVector);
		}
    }

    public void SetUpVector(Vector3 v)
    {
        upVector = v;
    }
}
