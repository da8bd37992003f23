/*
 * Extends TouchController for a scroll view linked to the mission-achieve popup and tracks the
 * last drag step in UI units.
 */
using UnityEngine;

public class ScrollViewUI : TouchController
{
    public MissionAchieveUI _missionAchieveUI;

    public bool _bIsNext;
    public Vector2 addedPoint;

    public override void Oninitialze()
    {
        base.Oninitialze();

        _bIsNext = false;
        _missionAchieveUI = UIManager.Instance.FindPopup(eUI.MissionAchieve) as MissionAchieveUI;
    }
    
    public override void Onbegin(Vector3 touche)
	{
        base.Onbegin(touche);

        addedPoint.x = 0;
    }

    public override void OnmoveEnd(Vector3 touche)
	{
        base.OnmoveEnd(touche);            

        // Divides the last per-event x delta by _uiScaleFactor, and Onend compares the result
        // against ±1.5.
        addedPoint.x = Dx / _uiScaleFactor;
    }

    public override void Onend(Vector3 touche)
	{
        base.Onend(touche);  

        if (addedPoint.x < -1.5f)
        {
        }
        else if (addedPoint.x > 1.5f)
        {
        }        
    }
}
