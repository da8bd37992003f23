/*
 * A vertical touch-scroll base for lists of item bag rows. Each frame Update reads the first touch
 * (unless _IsPopupOpen blocks it), converts it to a world point through the UI camera and raises
 * begin, move or end. Move shifts _ScrollMover by the vertical delta. End computes a fling speed
 * and starts processCallBack, which adds one weight of a precomputed decaying table per frame
 * while boundCheck tweens the list back into range. initialze, run from Awake, must precede any
 * touch, and the virtual hooks have empty bodies here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollView : MonoBehaviour {
  public const int MAX_PER_LINE = 6;
  public const int PRELOAD_COUNT = 5;

  public const string CONTROLLER_NAME = "ScrollController";

  public Transform _ScrollMover;
  /// <summary>
  /// Used in boundCheck as the vertical extent of the content, which is compared with the bound's
  /// height.
  /// </summary>
  [HideInInspector]
  public float _scrollWidth;
  [HideInInspector]
  public float _FixedOffset;

  private Vector2 _beginPoint;
  private float _deltaX;
  private float _startTime;
  private float _endTime;
  private float _deltaTime;
  private float _dx;
  private float _dy;
  /// <summary>
  /// Fling weights built by makeEasyInTable. The first 60 are normalised to sum to 1.
  /// </summary>
  private float[] _interpolation_values;
  /// <summary>
  /// Position of the next weight during a fling. It is reset to 0 on each new touch.
  /// </summary>
  private int _index;
  /// <summary>
  /// Number of filled weights (60) after makeEasyInTable. It is the fling loop's limit.
  /// </summary>
  private int _interpolation_index;

  [HideInInspector]
  public float _uiScaleFactor;

  private bool _bIsMouseButtonDown;

  [HideInInspector]
  public bool _IsPopupOpen;

  [HideInInspector]
  public int _scrollCount;

  public RectTransform _Anchor_Bound;
  public Transform _parent;

  private RectTransform _parentRect;

  

  [HideInInspector]
  public RectTransform ParentRect
  {
    get { return _parentRect; }
    set { _parentRect = value; }
  }

  [HideInInspector]  
  public CellItem _CellCon;
  [HideInInspector]
  public GameObject _Cell;
  [HideInInspector]
  public List<GameObject> _Cells = new List<GameObject>();
  [HideInInspector]
  public int            _ItemCount;
  [HideInInspector]
  public List<ItemSlot> _items;
  private GameObject _objItemBag;

  void Awake()
  {
    initialze();
    OnAwake();
  }

  public virtual void OnAwake()
  {
  }

  /// <summary>
  /// Subscribes the three handlers. It must run once, because a second call would subscribe them
  /// again and every touch event would be handled twice.
  /// </summary>
  public void initialze()
  {
    touchBegin += new listener(begin);
    touchMove += new listener(moveEnd);
    touchEnd += new listener(end);

    ParentRect = _parent.GetComponent<RectTransform>();
    _beginPoint = Vector2.zero;

    // If neither root name exists, ui_root stays null and GetComponent throws.
    GameObject ui_root = GameObject.Find("UI Root (2D)");
    if (ui_root == null)
    {
      ui_root = GameObject.Find("UI Root");
    }
    UIRoot ui_Root = ui_root.GetComponent<UIRoot>();
    _uiScaleFactor = ui_Root.transform.localScale.y * UICamera.mainCamera.transform.localScale.y;

    // The prefab is loaded once here and instantiated on each CreateItemScrollBag call.
    _objItemBag = (GameObject)Resources.Load("Prefabs/NGUI_Prefabs/ItemComposeItemBag");

    _scrollCount = 0;
    _FixedOffset = 0;
    _deltaX = 0;
    _startTime = 0;
    _endTime = 0;
    _deltaTime = 0;
    _dx = 0;
    _dy = 0;
    _index = 0;
    _interpolation_index = 0;
    _ItemCount = 0;
    _bIsMouseButtonDown = false;
    _IsPopupOpen = false;
    _interpolation_values = null;
    makeEasyInTable();
  }

  public GameObject CreateItemScrollBag()
  {
    return Instantiate(_objItemBag) as GameObject;
  }

  public virtual void StopScroll(bool isStop)
  {
    _IsPopupOpen = isStop;
  }

  public virtual void SetInstance(GameObject instance)
  {
  }

  public virtual void InitItemBag(GameObject itemBag, int lineIndex, List<ItemSlot> items)
  {   
  }

  /// <summary>
  /// Destroys every cell object immediately, then empties the list.
  /// </summary>
  public virtual void RemoveCellAll()
  {
    for (int i = 0; i < _Cells.Count; i++)
    {
      DestroyImmediate(_Cells[i].gameObject);
    }
    _Cells.Clear();
  }

  /// <summary>
  /// Empties the list without destroying the objects. It keeps the list reference rather than a
  /// copy and records its count.
  /// </summary>
  public virtual void ReLoadCell(List<ItemSlot> items)
  {
    _Cells.Clear();    
    _ItemCount = items.Count;
    _items = items;
  }

  private delegate void listener(Vector3 touche);

  private event listener touchBegin;
  private event listener touchMove;
  private event listener touchEnd;

  /// <summary>
  /// Resets the fling position and deltas and stops any running fling, so a new touch takes hold of
  /// the list at once.
  /// </summary>
  private void begin(Vector3 touche)
  {
    _beginPoint.x = touche.x;
    _beginPoint.y = touche.y;

    _index = 0;
    _dx = _dy = 0;

    _startTime = Time.time;
    StopCoroutine("processCallBack");
  }

  /// <summary>
  /// The delta is measured from the previous touch position, not the first, and only its y part
  /// moves the mover. For example, y going from 1.0 to 1.2 moves the list up 0.2.
  /// </summary>
  private void moveEnd(Vector3 touche)
  {
    _dx = touche.x - this._beginPoint.x;
    _dy = touche.y - this._beginPoint.y;

    _beginPoint.x = touche.x;
    _beginPoint.y = touche.y;

    _ScrollMover.position += new Vector3(0, _dy, 0);
  }

  /// <summary>
  /// The duration gets 1 added so short touches do not divide by near zero. For example, a last
  /// frame dy of 0.05 and a 0.25 s touch give a time of 1.25 and a speed of 0.05 × 8 = 0.4. Because
  /// the weights sum to 1, the whole fling then travels about 0.4 unless a bound stops it.
  /// </summary>
  private void end(Vector3 touches)
  {
    _endTime = Time.time;
    _deltaTime = ((_endTime - _startTime) + 1);
    _deltaX = _dy * (10 / (float)_deltaTime);

    StartCoroutine("processCallBack");
  }

  public void OnStopScrolling()
  {
    StopCoroutine("processCallBack");
  }

  /// <summary>
  /// Applies one weight per frame, so a fling lasts at most 60 frames.
  /// </summary>
  private IEnumerator processCallBack()
  {
    while (_index < _interpolation_index)
    {
      boundCheck();
      _ScrollMover.position += new Vector3(0, _interpolation_values[_index++] * _deltaX, 0);
      yield return null;
    }
  }

  /// <summary>
  /// The weights are x_i = 2^(−0.15(i+1)), so each is about 0.901 of the one before. Their sum over
  /// 60 steps is about 9.11, so after normalising the first weight is about 0.099. Slot 60 of the
  /// 61-entry array stays 0 and is never read.
  /// </summary>
  private void makeEasyInTable()
  {
    int count = 60;
    float x = 0;
    float a = 0.15f;
    float realSum = 0;
    _interpolation_index = 0;
    _interpolation_values = new float[count + 1];

    do
    {
      x = Mathf.Exp(-1 * a * (_interpolation_index + 1) * Mathf.Log(2));
      _interpolation_values[_interpolation_index++] = x;
      realSum += x;
    } while (_interpolation_index < count);

    for (int i = 0; i < count; i++)
    {
      _interpolation_values[i] = _interpolation_values[i] / realSum;
    }
  }

  /// <summary>
  /// Checks this object's own local y. Below 0, or when the content is shorter than the bound, the
  /// fling stops and the list tweens to 0. Otherwise, at the far end it tweens to content minus
  /// bound height. For example, content 1000, bound 400 and y 650 leave 350, which is at most 400,
  /// so it tweens to 600.
  /// </summary>
  private void boundCheck()
  {
    if (transform.localPosition.y < 0)
    {
      StopCoroutine("processCallBack");
      TweenPosition.Begin(gameObject, 0.2f, new Vector3(0,0, 0));
    }
    else
    {
      if (_scrollWidth < _Anchor_Bound.sizeDelta.y)
      {
        StopCoroutine("processCallBack");
        TweenPosition.Begin(gameObject, 0.2f, new Vector3(0, 0, 0));
        return;
      }

      if ((_scrollWidth - transform.localPosition.y) <= _Anchor_Bound.sizeDelta.y)
      {
        StopCoroutine("processCallBack");
        TweenPosition.Begin(gameObject, 0.2f, new Vector3(0,_scrollWidth - _Anchor_Bound.sizeDelta.y, 0));
      }
    }
  }

  /// <summary>
  /// Only the first touch is read. Stationary and Canceled phases raise nothing, so a cancelled
  /// touch never starts a fling.
  /// </summary>
  void Update()
  {
    if (Input.touchCount > 0 && _IsPopupOpen == false)
    {
      Vector2 position = Input.GetTouch(0).position;
      Vector3 worldPosition = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));

      if (Input.GetTouch(0).phase == TouchPhase.Began)
      {
        if (touchBegin != null)
          touchBegin(worldPosition);
      }
      else if (Input.GetTouch(0).phase == TouchPhase.Moved)
      {
        if (touchMove != null)
          touchMove(worldPosition);
      }
      else if (Input.GetTouch(0).phase == TouchPhase.Ended)
      {
        if (touchEnd != null)
          touchEnd(worldPosition);
      }
    }
  }
}
