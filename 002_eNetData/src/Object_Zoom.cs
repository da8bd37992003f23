/*
 * Scales a GameObject by pinch distance. The scale is kept between 0.7 and 1 and then multiplied
 * by a resize factor taken from Config. The constructor applies the starting scale and sets the
 * zoom speed to two thirds of the screen diagonal. Zoom passes each touch distance to
 * ScaleInDevice, which returns the change since the previous distance divided by that speed; the
 * first call after Clear only records the distance. SetScale writes the new scale and then re-runs
 * the position clamp through ObjectUtil.MoveDelta with a zero offset.
 */
using UnityEngine;
using ns;

class Object_Zoom {
    private GameObject _object = null;
    private float _oldTouchDistance = 0f;
    private float _zoomSpeed = 0f;

    private Vector3 _objectSize = new Vector3();
    private float _objectBalanceScale = 1f;
    private float _scale = 1f;
    private float _scaleMin = 0.7f;
    private float _scaleMax = 1f;

    public Object_Zoom(GameObject obj, Vector3 size) {
        _object = obj;
        _objectSize = size;

        SetResolutionConfig();
        SetScale(_scale);

        Vector2 a = new Vector2(0f, 0f);
        Vector2 b = new Vector2(Screen.width, Screen.height);
        float distance = Mathf.Abs(Vector2.Distance(a, b));
        // Example: a 1080 by 1920 screen has a diagonal of about 2203, giving a speed of about
        // 1469, so a pinch that widens by 147 pixels adds about 0.1 to the scale.
        _zoomSpeed = distance - (distance / 3);
    }

    public void Clear() {
        _oldTouchDistance = 0f;
    }

    private void SetResolutionConfig() {
        Vector2 a = new Vector2(0f, 0f);
        Vector2 basisResolution = Config.GetBaseResolution();
        Vector2 b = new Vector2(Screen.width, Screen.height);
        float distanceWithBaseResolution = Mathf.Abs(Vector2.Distance(a, basisResolution));
        float distanceWithCurrentResolution = Mathf.Abs(Vector2.Distance(a, b));
        _objectBalanceScale = (distanceWithBaseResolution != 0) ? distanceWithCurrentResolution / distanceWithBaseResolution : 1f;

        _objectBalanceScale = ns.Single<Config>.Instance.GetResizeScale();
    }

    private void SetScale(float scale) {
        if (scale <= 0f || _object == null) {
            return;
        }

        _scale = Mathf.Clamp(scale, _scaleMin, _scaleMax);

        float size = _scale * _objectBalanceScale;
        _object.transform.localScale = new Vector3(size, size, 1f);
        ObjectUtil.MoveDelta(_object.transform, 0f, 0f, _objectSize);
    }

    private float ScaleInEditor(float delta) {
        return -delta * 20f * Time.deltaTime;
    }

    private float ScaleInDevice(float touchDistance) {
        if (touchDistance == 0f) {
            return 0f;
        }

        float delta = 0f;
        if (_oldTouchDistance != 0f && _zoomSpeed != 0f) {
            float between = touchDistance - _oldTouchDistance;
            delta = between / _zoomSpeed;
        }

        _oldTouchDistance = touchDistance;
        return delta;
    }

    public void Zoom(float delta) {
        if (delta == 0f || _object == null) {
            return;
        }

        float s = 0f;
        s = ScaleInDevice(delta);   
        if (s != 0f) {
            float scale = _scale + s;
            SetScale(scale);
        }
    }
}
