/*
 * Tweens a GameObject's local x and y toward a target over a set time, advanced by calling Update
 * each frame. Move captures the start position, keeps the current z, and stamps start and end
 * times from Time.time. Update interpolates linearly with a clamped fraction and positions the
 * object through ObjectUtil.Move, which clamps it to the object's size. When the time is up, the
 * mover clears its state before calling the optional finish callback.
 */
using UnityEngine;
using ns;

class Object_Mover {
    private GameObject _object = null;

    private bool _isMoving = false;
    private Vector3 _objectSize = new Vector3();
    private Vector3 _startPos = new Vector3();
    private Vector3 _endPos = new Vector3();
    private float _startTime = 0;
    private float _endTime = 0f;

    private Object_Mover_Delegate _onFinished = null;

    public bool IsMoving {
        get {
            return _isMoving;
        }
    }

    public Object_Mover(GameObject obj, Vector3 size) {
        _object = obj;
        _objectSize = size;
    }

    public void Clear() {
        _isMoving = false;
        _startTime = 0;
        _endTime = 0;
        _onFinished = null;
    }

    public void Update() {
        if (_isMoving == false) {
            return;
        }
        float currentTime = Time.time;
        float sumTime = _endTime - _startTime;
        float currentMoveTime = currentTime - _startTime;

        // A zero or negative duration ends the move at once, places the object at the target
        // and calls the finish callback.
        if (sumTime <= 0) {
            ObjectUtil.Move(_object.transform, _endPos.x, _endPos.y, _objectSize);
            Object_Mover_Delegate finishedCb = _onFinished;
            Clear();
            if (finishedCb != null) {
                finishedCb();
            }
            return;
        }

        // Example: a move starting at time 2 with duration 0.5 gives t of 0.5 at time 2.25, so the
        // object sits halfway; from time 2.5 onward t stays at 1.
        float t = Mathf.Clamp(currentMoveTime / sumTime, 0f, 1f);
        float x = Mathf.Lerp(_startPos.x, _endPos.x, t);
        float y = Mathf.Lerp(_startPos.y, _endPos.y, t);
        ObjectUtil.Move(_object.transform, x, y, _objectSize);

        // The callback runs after Clear, so a callback that starts a new Move keeps that move.
        if (currentTime >= _endTime) {
            Object_Mover_Delegate finishedCb = _onFinished;
            Clear();
            if (finishedCb != null) {
                finishedCb();
            }
        }
    }

    public void Move(float x, float y, float time, Object_Mover_Delegate cb = null) {
        if (_object == null) {
            return;
        }

        // Calling Move while a move is running restarts it from the current position with fresh
        // timing and replaces the callback.
        _startPos = _object.transform.localPosition;
        _endPos = new Vector3(x, y, _object.transform.localPosition.z);
        _startTime = Time.time;
        _endTime = _startTime + time;
        _onFinished = cb;
        _isMoving = true;
    }
}
