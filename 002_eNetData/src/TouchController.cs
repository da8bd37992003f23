/*
 * Base component for single-finger horizontal dragging with an easing fling applied to its own
 * GameObject. Start reads the UI scale, builds the easing table and calls the virtual Oninitialze,
 * which subscribes the private events to the virtual Onbegin, OnmoveEnd and Onend hooks. Update
 * then routes the first touch to those hooks. Subclasses override the hooks and must call the base
 * versions to keep drag and fling working.
 */
using UnityEngine;
using System.Collections;

public class TouchController : MonoBehaviour
{
    private delegate void listener(Vector3 touches);
    private event listener touchBegin;
    private event listener touchMove;
    private event listener touchEnd;

    private int _index;
    private int _interpolation_index;
    private float _deltaX;
    private float _startTime;
    private float _endTime;
    private float _deltaTime;
    private float _dx;
    private float _dy;
    public float _uiScaleFactor;   
    private Vector2 _beginPoint;
    private bool _bIsMouseButtonDown;
    public bool _IsPopupOpen;
    public GameObject _TableController;
    private float[] _interpolation_values;
    /// <summary>
    /// This field is static, so every TouchController and subclass shares one scroll width, and
    /// boundCheck depends on it.
    /// </summary>
    public static float _scrollWidth;
    public RectTransform _Anchor_Bound;

    /// <summary>
    /// Dx is the x change since the previous move event, reset to 0 by begin, and ScrollViewUI
    /// reads it.
    /// </summary>
    public float Dx
    {
        get { return _dx; }
        set { _dx = value; }
    }

    public float Dy
    {
        get { return _dy; }
        set { _dy = value; }
    }

    void Start()
    {
        _IsPopupOpen = false;
        _bIsMouseButtonDown = false;

        // No fallback root is searched here, so the scene must contain "UI Root (2D)".
        GameObject rootUI2D = GameObject.Find("UI Root (2D)");
        UIRoot root = rootUI2D.GetComponent<UIRoot>();
		_uiScaleFactor = root.transform.localScale.x * UICamera.mainCamera.transform.localScale.x;

        makeEasyInTable();

        Oninitialze();
    }

    void initialze()
    {
        touchBegin += Onbegin;
        touchMove += OnmoveEnd;
        touchEnd += Onend;

        // Setting this to the component's own object means drags move the same transform that
        // boundCheck reads.
        _TableController = gameObject;
    }

    /// <summary>
    /// An override that skips base.Oninitialze leaves the events empty, so Update raises nothing.
    /// </summary>
    public virtual void Oninitialze()
    {
        initialze();
    }

    public void Update()
    {
        if (Input.touchCount > 0 && !_IsPopupOpen)
        {
            Vector2 vec = Input.GetTouch(0).position;
			Vector3 touches = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(vec.x, vec.y, 0));

            if (Input.GetTouch(0).phase == TouchPhase.Began && touchBegin != null)
            {
                touchBegin(touches);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved && touchMove != null)
            {
                touchMove(touches);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended && touchEnd != null)
            {
                touchEnd(touches);
            }
        }
    }

    public virtual void Onbegin(Vector3 touche)
    { 
        begin(touche);
    }

    void begin(Vector3 touche)
    { 
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y; 
        _index = 0;
        _dx = _dy = 0.0f;
        _startTime = Time.time;

        // String-based StopCoroutine stops only coroutines started by name, as end does.
        StopCoroutine("processCallBack");
    }

    public virtual void OnmoveEnd(Vector3 touche)
    {
        moveEnd(touche);
    }

    void moveEnd(Vector3 touche)
    { 
        _dx = touche.x - _beginPoint.x;
        _dy = touche.y - _beginPoint.y;
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y;
    }

    public virtual void Onend(Vector3 touche)
    {
        end(touche);
    }

    void end(Vector3 touche)
    { 
        _endTime = Time.time;
        // Adding 1 keeps the divisor at least 1 second, so _deltaX is at most 10 times the last
        // move step.
        _deltaTime = _endTime - _startTime + 1;
        _deltaX = _dx * (10 / _deltaTime);

        // The fling steps through the table built by makeEasyInTable in Start.
        StartCoroutine("processCallBack");
    }

    IEnumerator processCallBack()
    {
        while (_index < _interpolation_index)
        {
            // boundCheck runs before each step and may stop the fling and start a 0.2 s snap-back
            // tween.
            boundCheck();
            _TableController.transform.position = new Vector3(_TableController.transform.position.x + _interpolation_values[_index++] * _deltaX, _TableController.transform.position.y, _TableController.transform.position.z);
            yield return null;
        }
    }

    void boundCheck()
    {
        if (this.transform.localPosition.x > 0 || _scrollWidth < _Anchor_Bound.sizeDelta.x)
        {
            StopCoroutine("processCallBack");
            TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(0, 0, 0));
        }
        else if (this.transform.localPosition.x + _scrollWidth <= _Anchor_Bound.sizeDelta.x)
        {
            StopCoroutine("processCallBack");
            TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(-(_scrollWidth - _Anchor_Bound.sizeDelta.x), 0, 0));
        }
    }

    /// <summary>
    /// Builds 60 weights 2^(-0.15(k+1)), normalized to sum to 1, with the first about 9.9% of the
    /// fling distance.
    /// </summary>
    void makeEasyInTable()
    { 
        int size = 60;
        float value = 0.0f;
        float decay = 0.15f;
        float sum = 0.0f;
        _interpolation_index = 0;
        _interpolation_values = new float[61];
        do
        {
            value = Mathf.Exp(-(decay * (_interpolation_index + 1)) * Mathf.Log(2.0f));
            _interpolation_values[_interpolation_index++] = value;
            sum += value;
        } while (_interpolation_index < size);

        for (int i = 0; i < size; i++)
        {
            _interpolation_values[i] = _interpolation_values[i] / sum;
        }
    }
}
