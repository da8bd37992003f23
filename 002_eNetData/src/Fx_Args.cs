using UnityEngine;

/// <summary>
/// Fx 호출에 필요한 인자를 표현한 클래스.
/// </summary>
public class Fx_Args
{
    /// <summary>
    /// Defaults mean no delay, no set duration, no loop, and not added to the fx list; _direction
    /// is left as Vector3.zero.
    /// </summary>
    public Fx_Args()
    {
        _delayTime  = 0.0f;
        _duration   = 0.0f;
        _loop       = false;

        _addToFxList = false;
    }
    public Vector3  _direction;
    public float    _delayTime;
    public float    _duration;
    public bool     _loop;
    public bool     _addToFxList;
}
