/*
 * Answers tutorial questions by scanning the tables held in DbManager.Instance. Action and
 * dialogue rows are filtered by step or key and sorted by priority, while the TutorialInfo table
 * gives each step's next step, scene, required level and dungeon-unlock index. GetMinStep and
 * GetMaxStep sort a copy of that table by step, and GetNextStep uses the minimum to start users
 * who are below it. IsAbleRegisterAction combines these lookups with the live scene, user level
 * and dungeon state to decide whether the next step can run. RegisterAction repeats the checks and
 * then either routes the user to the right scene, closes the tutorial UI, or hands registration to
 * UserTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// tutorial 
/// </summary>
public class TutorialData : GameInfoEntity
{
    //================================================================
    // constructor
    //================================================================

    public TutorialData()
    {

    }

    //================================================================
    // method
    //================================================================

    public void Clear()
    {

    }

    public void Reset()
    {
    }

    public List< Tutorial_ActionInfo > GetTutorial_ActionInfoList( int step )
    {
        // Collects every action row whose step matches; a step with no rows yields an empty list,
        // not null.
        List< Tutorial_ActionInfo > datas = new List< Tutorial_ActionInfo >();

        foreach ( Tutorial_ActionInfo info in DbManager.Instance._data_Tutorial_Action._dataList )
        {
            // list로 return 하는 이유는 워낙 다수의 action이 존재하다보니
            if ( info.step == step ) 
            {
                datas.Add( info );
            }
        }

        List< Tutorial_ActionInfo > returnList = new List< Tutorial_ActionInfo >( datas );

        // List.Sort picks the generic Compare, so rows come back in ascending priority; the sort
        // is not stable, so rows sharing a priority may come back in any order.
        returnList.Sort( new SortAsc_SequenceNumber() );

        return returnList;
    }

    public TutorialInfo GetTutorialInfo( int step )
    {
        // Returns the first row with the step, so any later rows with the same step are never
        // seen.
        foreach ( TutorialInfo info in DbManager.Instance._data_Tutorial._dataList )
        {
            if ( info.step == step )
            {
                return info;
            }
        }

        // Reaching here means no row matched; callers get null and must check for it.
        NSDebug.DebugLog( "TutorialInfo == null" );

        return null;
    }

    public int GetMinStep()
    {
        // A missing or empty table reports 0 as the minimum step.
        if ( DbManager.Instance._data_Tutorial._dataList == null )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList == null" );

            return 0;
        }

        if ( DbManager.Instance._data_Tutorial._dataList.Length < 1 )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList.Length < 1" );

            return 0;
        }

        // The array is copied into a list before sorting, so the table's own order is left as it
        // is.
        List< TutorialInfo > infoList = new List< TutorialInfo >( DbManager.Instance._data_Tutorial._dataList );
        List< TutorialInfo > returnList = new List< TutorialInfo >( infoList );

        returnList.Sort( new SortAsc_Step() );

        // After the ascending step sort the first row holds the smallest step, e.g. steps 30, 10,
        // 20 give 10.
        return returnList[ 0 ].step;
    }

    public int GetMaxStep()
    {
        if ( DbManager.Instance._data_Tutorial._dataList == null )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList == null" );

            return 0;
        }

        if ( DbManager.Instance._data_Tutorial._dataList.Length < 1 )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList.Length < 1" );

            return 0;
        }

        List< TutorialInfo > infoList = new List< TutorialInfo >( DbManager.Instance._data_Tutorial._dataList );
        List< TutorialInfo > returnList = new List< TutorialInfo >( infoList );

        returnList.Sort( new SortAsc_Step() );

        // The last row after the same sort holds the largest step; steps 30, 10, 20 give 30.
        return returnList[ returnList.Count - 1 ].step;
    }
	
	/// <summary>
    /// step에 따른 필요 유저의 레벨을 return
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
	public int GetRequireLevel( int step ) 
	{
        // Int32.MaxValue stands for no matching row, so a caller comparing the user's level
        // against it treats any lower level as too low and blocks the step.
        int requireLevel = Int32.MaxValue;
        
        foreach ( TutorialInfo info in DbManager.Instance._data_Tutorial._dataList )
        {
            if ( info.step == step )
            {
                requireLevel = info.require_level;

                break;
            }
        }
		// 레벨에 비례하게 STEP을 수행해야함.

		return requireLevel;
	}
	
	/// <summary>
	/// 튜토리얼 Step 별 시작 던전 입장 가능 조건 Idx return 
	/// </summary>
    public int GetCheckDungeonUnlock_Index( int step ) 
	{
		// 0 is returned when no row has the step.
		int dungeonUnlockIdx = 0;

		foreach ( TutorialInfo info in DbManager.Instance._data_Tutorial._dataList )
        {
            if ( info.step == step )
            {
				dungeonUnlockIdx = info.check_dungeon_unlock;

                break;
            }
        }

		return dungeonUnlockIdx;
	}

    public int GetNextStep( int curStep )
    {
        // A step below the table's smallest, such as 0 with a minimum of 10, jumps straight to
        // that minimum without looking up a row.
        if ( GetMinStep() > curStep )
        {
            return GetMinStep();
        }

        // -1 is the end marker returned when curStep has no row; IsAbleRegisterAction returns
        // false on it and RegisterAction closes the UI.
        int nextStep = -1;

        foreach ( TutorialInfo info in DbManager.Instance._data_Tutorial._dataList )
        {
            // 현 step의 행동을 취했으면
            if ( info.step == curStep )
            {
                nextStep = info.next_step;

                break;
            }
        }

        return nextStep;
    }

    public eScene GetSceneType( int step )
    {
        // eScene.None is returned for a step with no row, and it never equals a live scene that
        // has already passed the None check in IsAbleRegisterAction.
        eScene sceneType = eScene.None;

        foreach ( TutorialInfo info in DbManager.Instance._data_Tutorial._dataList )
        {
            // 해당 step의 행동을 취했으면
            if ( info.step == step )
            {
                sceneType = ( eScene )info.scene_type;

                break;
            }
        }

        return sceneType;
    }

    /// <summary>
    /// 등록이 가능한 상태인가?
    /// </summary>
    /// <returns></returns>
    public bool IsAbleRegisterAction( bool isCheckScene = true, bool check_HasAction = false )
    {
        // With check_HasAction set, an action already held by UserTutorial counts as able without
        // any further check; IsDoingTutorial relies on this.
        if ( check_HasAction && UserTutorial.hasAction() )
        {
            return true;
        }

        // The user's current step is synced from Tutorial.Step before it is read, so every check
        // below works from that value.
        UserTutorial.Instance.CurStep = Tutorial.Step;

        int curStep = UserTutorial.Instance.CurStep;
        int nextStep = GetNextStep( curStep );

        if ( nextStep == -1 )
        {
            // false 조건: step 종료

            return false;
        }

        if ( DbManager.Instance._data_Tutorial._dataList == null )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList == null" );

            return false;
        }

        if ( DbManager.Instance._data_Tutorial._dataList.Length < 1 )
        {
            NSDebug.DebugLog( "DbManager.Instance._data_Tutorial._dataList.Length < 1" );

            return false;
        }

        eScene curSceneType = ns.Single< SceneManager >.Instance.CurrSceneType;

        if ( curSceneType == eScene.None )
        {
            // false 조건: 어떠한 씬도 진입 X on Loading

            return false;
        }

        // The scene check is optional; RegisterAction passes false because it handles a wrong
        // scene itself by changing scenes.
        if ( isCheckScene )
        {
            if ( ns.Single< GameInfo>.Instance.Tutor.GetSceneType( nextStep ) != curSceneType )
            {
                // false 조건: 수행해야 할 씬이 아닐 시

                return false;
            }
        }

        if ( ns.Single< GameInfo>.Instance.User.Level < GetRequireLevel( nextStep ) &&
             !Tutorial.Instance.isDebug )
        {
            // false: isDebug가 아닐 시 유저의 level이 낮으면
            return false;
        }

        if ( !ns.Single<GameInfo>.Instance.Adventure.hasUnLocked_Dungeon( ns.Single<GameInfo>.Instance.Tutor.GetCheckDungeonUnlock_Index( nextStep ) ) &&
             !Tutorial.Instance.isDebug )
        {
            // 해당 던전 오픈 X라면 차단
            return false;
        }

        return true;
    }

    public bool IsDoingTutorial()
    {
        // Skips the scene check and accepts a pending action, so this reports true whenever an
        // action is held, even if the next step could not be registered.
        return IsAbleRegisterAction( false, true );
    }

    /// <summary>
    /// Action 등록
    /// </summary>
    public void RegisterAction( bool isDebue = false, int TutorialStep = 0 )
    {
        // Synced before the checks so every path, including the debug one, works from
        // Tutorial.Step.
        UserTutorial.Instance.CurStep = Tutorial.Step;

        // A debug call skips this gate and the whole block below, going straight to popup cleanup
        // and registration.
        if ( !ns.Single< GameInfo >.Instance.Tutor.IsAbleRegisterAction( false, false ) && !isDebue )
        {
            // 액션을 등록할 수 없는 상태이다. 

            Tutorial.CloseUI();

            return;
        }

        if ( !isDebue )
        {
            // debug TutorialStep를 인자로 하여 함수를 호출
            // 일반(isDebue == false) RegisterAction

            int curStep = Tutorial.Step;

            // 해당 스텝이 최대이면 튜토리얼을 닫는다. 
            if ( curStep >= GetMaxStep() )
            {
                // With steps 10, 20, 30 and curStep 30, the tutorial ends here before any
                // next-step lookup.
                Tutorial.CloseUI();

                return;
            }

			int nextStep = GetNextStep( curStep );
			
            if ( nextStep == -1 )
            {
                // 해당 스텝이 없으면 튜토리얼을 닫는다.

                Tutorial.CloseUI();

                return;
            }

            eScene curScene = ns.Single< SceneManager >.Instance.CurrSceneType;
            eScene nextScene = ns.Single< GameInfo >.Instance.Tutor.GetSceneType( nextStep );

            // Unlike IsAbleRegisterAction, these level and dungeon checks are not bypassed by
            // Tutorial.Instance.isDebug; only the isDebue argument skips them.
            if ( ns.Single<GameInfo>.Instance.User.Level < ns.Single<GameInfo>.Instance.Tutor.GetRequireLevel( nextStep ) )
            {
                Tutorial.CloseUI();

                return;
            }

            if ( !ns.Single<GameInfo>.Instance.Adventure.hasUnLocked_Dungeon( ns.Single<GameInfo>.Instance.Tutor.GetCheckDungeonUnlock_Index( nextStep ) ) )
            {
                Tutorial.CloseUI();

                return;
            }

            if ( curScene != nextScene && !isDebue )
            {
                NSDebug.DebugLog( curScene.ToString() + " nextScene " + nextScene.ToString() );

                // 씬이 다를 경우 해당 씬으로 보낸다. 
                SceneBase scene = ns.Single< SceneManager >.Instance.CurrScene;

                if ( scene != null )
                {
                    // Changing scene does not register the action; the UI is closed and nothing is
                    // registered on this call.
                    scene.ChangeScene( nextScene, null );
                }
				
				Tutorial.CloseUI();

                return;
            }
        }

        #region BugFix
        // 등록하고자 하는 action이 씬을 바꾸는 경우가 많다.
        // 하여, 즉시 정산 고쳤다고 끝난게 아니라
        // 등록전에 즉시완료 UI 정산 창과 상세 보기 정보 창을
        // 닫는 과정을 거쳐줘야 정상적으로 진행 가능

        ImmediatelyClearResultUI pImmediately = UIManager.Instance.FindPopup( eUI.ImmediatelyClearResult ) as ImmediatelyClearResultUI;
        DungeonUIDetailInfo pInfo = UIManager.Instance.FindPopup( eUI.DungeonDetailInfo ) as DungeonUIDetailInfo;
		
        // Both popups are closed only when both are open at once; if just one is open, it stays.
        if ( pImmediately != null && pInfo != null )
        {
            UIManager.Instance.ClosePopup( pImmediately );
            UIManager.Instance.ClosePopup( pInfo );
        }

        #endregion
        // The debug flag and TutorialStep are passed through unchanged to UserTutorial, which does
        // the actual registration.
        UserTutorial.Instance.RegisterAction( isDebue, TutorialStep );
    }
	
    public Tutorial_TouchInfo GetTouchInfo( string key )
    {
        Tutorial_TouchInfo returnInfo = null;

        foreach ( Tutorial_TouchInfo info in DbManager.Instance._data_Tutorial_Touch._dataList )
        {
            // String.Equals compares ordinally and the first match wins; no match gives null.
            if ( String.Equals( info.key, key ) )
            {
                returnInfo = info;
                break;
            }
        }

        return returnInfo;
    }

    public List< Tutorial_DialogueInfo > GetTutorial_DialogueInfoList( string key )
    {
        // Same pattern as the action list, keyed by dialogue key instead of step.
        List< Tutorial_DialogueInfo > datas = new List< Tutorial_DialogueInfo >();

        foreach ( Tutorial_DialogueInfo info in DbManager.Instance._data_Tutorial_Dialogue._dataList )
        {
            // list로 return 하는 이유는 워낙 다수의 action이 존재하다보니
            if ( info.key == key )
            {
                datas.Add( info );
            }
        }

        List< Tutorial_DialogueInfo > returnList = new List< Tutorial_DialogueInfo >( datas );

        // Ascending priority via the generic Compare; rows with equal priorities have no
        // guaranteed order.
        returnList.Sort( new SortAsc_SequenceNumber_Dialogue() );

        return returnList;
    }

    //================================================================
    // class
    //================================================================

    public class SortAsc_SequenceNumber : IComparer, IComparer< Tutorial_ActionInfo >
    {
        public SortAsc_SequenceNumber()
        {
        }

        /// <summary>
        /// List.Sort with this comparer uses this typed overload, which orders rows by ascending
        /// priority.
        /// </summary>
        public int Compare( Tutorial_ActionInfo x, Tutorial_ActionInfo y )
        {
            return x.priority.CompareTo( y.priority );
        }

        public int Compare( object x, object y )
        {
            return Compare( ( Tutorial_ActionInfo )( y ), ( Tutorial_ActionInfo )( x ) );
        }
    }

    public class SortAsc_Step : IComparer, IComparer< TutorialInfo >
    {
        public SortAsc_Step()
        {
        }

        /// <summary>
        /// Ascending by step; GetMinStep and GetMaxStep read the two ends of a list sorted this
        /// way.
        /// </summary>
        public int Compare( TutorialInfo x, TutorialInfo y )
        {
            return x.step.CompareTo( y.step );
        }

        public int Compare( object x, object y )
        {
            return Compare( ( TutorialInfo )( y ), ( TutorialInfo )( x ) );
        }
    }

    public class SortAsc_SequenceNumber_Dialogue : IComparer, IComparer< Tutorial_DialogueInfo >
    {
        public SortAsc_SequenceNumber_Dialogue()
        {
        }

        /// <summary>
        /// Ascending by priority for dialogue rows, used by GetTutorial_DialogueInfoList.
        /// </summary>
        public int Compare( Tutorial_DialogueInfo x, Tutorial_DialogueInfo y )
        {
            return x.priority.CompareTo( y.priority );
        }

        public int Compare( object x, object y )
        {
            return Compare( ( Tutorial_DialogueInfo )( y ), ( Tutorial_DialogueInfo )( x ) );
        }
    }
}
