/*
 * Runs two battle camera effects. CameraZoom eases the battle camera's orthographic size from
 * _startZoom to _endZoom over frames, and Stop eases it from its current size back to _startZoom
 * and then removes the component. SecondCamera disables the main battle camera, places the second
 * camera at a unit's position and facing, optionally sets an animator flag, and shows the black
 * screen. StopSecondCamera reverses those steps.
 */
using UnityEngine;
using System.Collections;

public class CameraZoom : MonoBehaviour
{
    public float _startZoom = 6.5f;
    public float _endZoom = 4.5f;
    public float _zoomSpeed = 10f;

    public void Play(BattleCameraController camCtrl)
    {
        StartCoroutine(StartZoom());
    }

    IEnumerator StartZoom()
    {
        float lerp = 0f;

        while (lerp < 1.0f)
        {
            // lerp grows by deltaTime × _zoomSpeed, so at 60 fps and speed 10 each frame adds
            // about 0.17 and the zoom ends in six frames. Mathf.Lerp clamps t at 1, so the last
            // frame lands exactly on _endZoom.
            lerp += Time.deltaTime * _zoomSpeed;
            GameManager.Instance._battleCamCtrl.GetComponent<Camera>().orthographicSize = Mathf.Lerp(_startZoom, _endZoom, lerp);

            yield return null;
        }
    }

    public void Stop()
    {
        StartCoroutine(StopZoom());
    }

    IEnumerator StopZoom()
    {
        float lerp = 0f;
        float curZoom = GameManager.Instance._battleCamCtrl.GetComponent<Camera>().orthographicSize;

        while (this.enabled && lerp < 1.0f)
        {
            lerp += Time.deltaTime * _zoomSpeed;
            GameManager.Instance._battleCamCtrl.GetComponent<Camera>().orthographicSize = Mathf.Lerp(curZoom, _startZoom, lerp);

            yield return null;
        }

        // Destroy(this) removes only this component, and it still runs if the loop ended early
        // because the component was disabled.
        Destroy(this);
    }
}

public class SecondCamera : MonoBehaviour
{
    void OnAnimtionEnd()
    {
        StopSecondCamera();
    }

    public void StartSecondCamera(string cameraAnimType, Vector3 unitPosition, Vector3 unitForward)
    {
        GameManager.Instance._battleMainCam.enabled = false;
        GameManager.Instance._secondCamCtrl.gameObject.SetActive(true);

        GameManager.Instance._secondCamCtrl._cam.clearFlags = CameraClearFlags.Nothing;
        GameManager.Instance._secondCamCtrl.cachedTransform.position = unitPosition;
        GameManager.Instance._secondCamCtrl.cachedTransform.forward = unitForward;

        if (!string.IsNullOrEmpty(cameraAnimType))
        {
            GameManager.Instance._secondCamCtrl._cam.GetComponent<Animator>().SetBool(cameraAnimType, true);
        }

        BattleUI.Instance.PlayBlackScreen();
    }

    public void StopSecondCamera()
    {
        GameManager.Instance._secondCamCtrl.gameObject.SetActive(false);
        BattleUI.Instance.StopBlackScreen();
        GameManager.Instance._battleMainCam.enabled = true;
    }
}
