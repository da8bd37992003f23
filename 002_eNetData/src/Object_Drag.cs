/*
 * Lets a caller drag a GameObject with the mouse, driven by calling Update each frame. BeginDrag
 * records the object's position and the pointer position, but only when dragging is enabled and no
 * drag is under way. The drag becomes active only after the first nonzero mouse axis movement.
 * While it is active, the pointer's world-space offset from the start is added to the recorded
 * position, and ObjectUtil.Move clamps the result. EndDrag clears every flag, CanDrag included, so
 * dragging must be enabled again before the next BeginDrag.
 */
using UnityEngine;
using ns;

class Object_Drag {
    private GameObject _object = null;

    private Vector3 _objectSize = new Vector3();
    private Vector3 _hotSpot = new Vector3();
    private Vector3 _mousePos = new Vector3();

    private bool _isDragStart = false;
    private bool _isDragging = false;
    private bool _canDrag = false;
    
    public bool CanDrag {
        get {
            return _canDrag;
        }
        set {
            _canDrag = value;
        }
    }

    public Object_Drag(GameObject obj, Vector3 size) {
        _object = obj;
        _objectSize = size;
    }

    private void Clear() {
        _isDragging = false;
        _isDragStart = false;
        _canDrag = false;
    }

    public void Update() {
        if (_canDrag == false) {
            return;
        }

        if (_isDragStart == true) {
            float dx = Input.GetAxis("Mouse X");
            float dy = Input.GetAxis("Mouse Y");
            if (dx != 0f || dy != 0f) {
                _isDragStart = false;
                _isDragging = true;
            }
        }

        if (_isDragging == true) {
            DoDrag();
        }
    }

    public bool IsDragging() {
        return _isDragging;
    }

    public void BeginDrag() {
        if (_isDragging == false && _canDrag == true) {
            _hotSpot = _object.transform.position;
            _mousePos = Input.mousePosition;
            _isDragStart = true;
        }
    }

    public void EndDrag() {
        Clear();
    }

    private void DoDrag() {
        if (_isDragging == false) {
            return;
        }

        // Skips the work while the pointer still sits at the start point, where the delta would be
        // zero.
        if (_mousePos == Input.mousePosition) {
            return;
        }
        
        Vector3 touchPos = Camera.main.ScreenToWorldPoint(_mousePos);
        Vector3 nowTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 delta = nowTouchPos - touchPos;

        float x = delta.x + _hotSpot.x;
        float y = delta.y + _hotSpot.y;

        ObjectUtil.Move(_object.transform, x, y, _objectSize);
    }
}
