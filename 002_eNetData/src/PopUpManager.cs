/*
 * Holds the latest time-mission and achievement records that MissionAchievePopup reads; each
 * getter logs and returns null when nothing is set. Init and Reset are empty, so neither clears
 * the stored records.
 */
using UnityEngine;

public class PopUpManager : GameInfoEntity
{
    // 임무 미션 팝업
    public MissionTimeData mtData;
    public MissionAchieveData maData;

    public void Init()
    {

    }

    public void Reset()
    {
    }

    public void setMissionTime(MissionTimeData data)
    {
        mtData = data;
    }

    public MissionTimeData getMissionTime()
    {
        if(mtData != null)
        {
            return mtData;
        }

        Debug.Log("MissionTimeData is NULL");
        return null;     
    }

    public void setMissionAchieve(MissionAchieveData data)
    {
        maData = data;
    }

    public MissionAchieveData getMissionAchieve()
    {
        if(maData != null)
        {
            return maData;
        }

        Debug.Log("MissionAchieveData is NULL");
        return null;   
    }
}
