/*
 * Slides a window between two marker positions, an open one and a closed one, and swaps which of
 * two buttons is visible. initialize places the window at once, while OnClickOpen and OnClickClose
 * move it over several frames through coMoveToDestPos. The shared _curState ignores a request for
 * the state already held, and because it starts at Num, the first initialize call always applies.
 * A state's button is hidden when its move begins, and the other state's button is shown on
 * arrival. finalize stops all running coroutines.
 */
using UnityEngine;
using System.Collections;



public class ConquestSmoothOpenCloseUIController : MonoBehaviour
{
    public enum eState
    {
        Open,
        Close,

        /// <summary>
        /// Num is the starting "no state" value; getState returns null for it.
        /// </summary>
        Num,
    }
    [System.Serializable]
    public class State
    {
        public UIButton _button;
        public UISprite _buttonBg;

        public GameObject _pos;
    }



    public GameObject _window;

    public State _open = new State();
    public State _close = new State();

    public float _windowMoveV = 1f;
    public float _buttonBgFadeOutV = 2f;


    private eState _curState = eState.Num;



    public void initialize( eState state )
    {
        setState( state, true );
    }
    public void finalize()
    {
        StopAllCoroutines();
    }



    public void OnClickOpen()
    {
        setState( eState.Open, false );
    }
    public void OnClickClose()
    {
        setState( eState.Close, false );
    }


    private void setState( eState state, bool immediately )
    {
        if ( _curState == state )
            return;
        _curState = state;

        setActiveButton( state, false );
        moveToDestPos( state, immediately );
    }
    private void moveToDestPos( eState state, bool immediately )
    {
        Vector3 dest = getState( state )._pos.transform.position;
        // Only x and z come from the marker, so the window keeps its own height.
        dest.y = _window.transform.position.y; // 위치 고정
        eState nextState = getNextState( state );

        if ( immediately )
        {
            _window.transform.position = dest;
            // The button shown is the opposite state's: for example, after reaching Open the Close
            // button appears.
            setActiveButton( nextState, true );
        }
        else
        {
            StopCoroutine( "coMoveToDestPos" );
            StartCoroutine( coMoveToDestPos( nextState, dest ) );
        }
    }
    private IEnumerator coMoveToDestPos( eState nextState, Vector3 dest )
    {
        // Direction and total length are fixed once, from where the window stands when the slide
        // starts.
        Vector3 moveDir = dest - _window.transform.position;
        float moveLen = moveDir.magnitude;
        moveDir.Normalize();

        float curMoveLen = 0f;
        while ( curMoveLen < moveLen )
        {
            // Each frame moves _windowMoveV * deltaTime, and the last step is clamped to the
            // remainder; for example, length 1.2 at speed 1 and 0.5s frames moves 0.5, 0.5, then
            // 0.2.
            float f = _windowMoveV * Time.deltaTime;
            if ( curMoveLen + f >= moveLen )
            {
                f = moveLen - curMoveLen;
            }

            curMoveLen += f;
            Vector3 offset = moveDir * f;
            _window.transform.Translate( offset );

            yield return null;
        }

        // Snapping to dest removes drift from the summed steps before the next state's button is
        // shown.
        _window.transform.position = dest;
        setActiveButton( nextState, true );
    }

    private void setActiveButton( eState state, bool active )
    {
        getState( state )._button.gameObject.SetActive( active );
    }
    private IEnumerator coActiveButton( UISprite buttonBg )
    {
        float curAlpha = 0f;
        while ( curAlpha < 1f )
        {
            curAlpha += _buttonBgFadeOutV * Time.deltaTime;
            if ( 1f < curAlpha )
                curAlpha = 1f;

            buttonBg.color = new Color( 1f, 1f, 1f, curAlpha );

            yield return null;
        }
    }


    private eState getNextState( eState state )
    {
        // Anything but Open, including Num, maps to Open.
        return ( state == eState.Open ) ? eState.Close : eState.Open;
    }
    public State getState( eState state )
    {
        switch ( state )
        {
        case eState.Open:
            return _open;

        case eState.Close:
            return _close;
        }

        return null;
    }
}
