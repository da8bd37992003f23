/*
 * Runs the opening of a battle and then hands over to PLAY. OnEnter starts the Babel variant,
 * which waits for units to load and snaps the camera to the enemy hero named by the tower data. It
 * plays that hero's dialogue until 12 seconds pass or the screen is clicked, then shows a
 * floor-and-level banner twice. A second variant frames the two leaders, shows the start panel and
 * zooms in on the player's leader, and a spawned cloud effect is destroyed on exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleState_LeaderIntro : BattleState
{
    /// <summary>
    /// Created by PlayCloudEffect and destroyed in OnExit if it is present.
    /// </summary>
    private GameObject _cloudEffObj;

    public BattleState_LeaderIntro() : base()
    {

    }

    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);

        StartCoroutine(WaitForLeaderIntroEnd_Babel());
    }

    private IEnumerator WaitForLeaderIntroEnd_Babel()
    {
        // The unit lists are indexed below, so nothing proceeds until units are loaded.
        while (GameManager.Instance._unitsLoaded == false)
            yield return null;

        scBattle battleScene = SceneManager.Instance.CurrScene as scBattle;
        scBattle_InitFromSinglePlay_Babel babelInit = battleScene.battleInit as scBattle_InitFromSinglePlay_Babel;

        // Dialogue_Hero_num is 1-based: a value of 3 selects _enemyUnits[2].
        Unit dialogueEnemyUnit = GameManager.Instance._enemyUnits[babelInit.babelInfo.Dialogue_Hero_num-1];
        GameManager.Instance._battleCamCtrl.SetPositionInstantly (dialogueEnemyUnit.cachedTransform.position);

        HeroInfo heroInfo = dialogueEnemyUnit._unitVars.GetHeroInfo ();
        BattleUI.Instance.PlayDialogue(babelInit.babelInfo.Dialogue, heroInfo, true);

        List<int> uiToToggle = new List<int>(new int[] { 0, 1, 2, 3, 4 });
        // Control buttons 0 to 4 are switched off while the dialogue plays.
        BattleUI.Instance.ToggleControlButton (false, uiToToggle);

        // 12초가 지나거나, 터치이벤트가 나오면 인트로가 끝난다.
        float elapsed = 0F;
        float duration = 12F;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            // A click in any frame ends the wait early; otherwise Time.deltaTime accumulates until
            // 12 seconds.
            if (Input.GetMouseButtonDown (0)) {
                break;
            }

            yield return null;
        }
        BattleUI.Instance.StopDialouge ();

        #region show version
        string babelStart_Message = string.Empty;
        // The banner text carries the tower floor and level from the scene's Babel attack info.
        babelStart_Message = string.Format ("정복탑 {0}층, 레벨{1}", battleScene._battleSceneInfo._info_BabelAttack._babel_floor,
                                                                battleScene._battleSceneInfo._info_BabelAttack._babel_level);

        BattleShowUI.Instance.ShowUI (BattleShowUI.TUTORIAL, true, new BattleShowUI_Tutorial_Args (babelStart_Message));

        yield return new WaitForSeconds (1.5F);

        // The banner is hidden and shown again with the same text, so it stays up for 1.5 seconds,
        // then 2 more, before closing.
        BattleShowUI.Instance.ShowUI (BattleShowUI.TUTORIAL, false, null);
        BattleShowUI.Instance.ShowUI (BattleShowUI.TUTORIAL, true, new BattleShowUI_Tutorial_Args (babelStart_Message));

        yield return new WaitForSeconds (2F);

        BattleShowUI.Instance.ShowUI (BattleShowUI.TUTORIAL, false, null);
        #endregion

        _stageMgr.ChangeState(BattleStateId.PLAY);

    }

    /// <summary>
    /// Leader-framing variant: it starts fully zoomed out on the midpoint of the first user unit
    /// and the first enemy unit. The start panel stays up until it deactivates itself or 5 seconds
    /// pass, then the camera zooms in while the focus state moves to the user leader.
    /// </summary>
    private IEnumerator WaitForLeaderIntroEnd()
    {
        while (GameManager.Instance._unitsLoaded == false)
            yield return null;

        GameManager.Instance._battleCamCtrl.GetComponent<Camera>().orthographicSize = GameManager.Instance._battleCamCtrl._maxZoom;

        Unit leaderUserUnit = GameManager.Instance._userUnits[0];
        Unit leaderEnemyUnit = GameManager.Instance._enemyUnits[0];
        GameManager.Instance._battleCamCtrl.SetPositionInstantly (
            (leaderUserUnit.cachedTransform.position + leaderEnemyUnit.cachedTransform.position) / 2f);

        BattleUI.Instance._uiCamTransform.GetComponent<Camera>().enabled = true;
        BattleStartPanel battleStartPanel = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_START_PANEL) as BattleStartPanel;
        battleStartPanel.SetActive(true);

        float elapsed = 0f;
        while (battleStartPanel.gameObject.activeSelf && elapsed < 5f)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        battleStartPanel.SetActive(false);

        float maxZoom = GameManager.Instance._battleCamCtrl._maxZoom;
        float minZoom = GameManager.Instance._battleCamCtrl._minZoom;

        BattleCamState_Focusing stateFocus = GameManager.Instance._battleCamCtrl.GetStateComp(BattleCamStateId.FOCUSING) as BattleCamState_Focusing;
        stateFocus.UpdateGoalPos(leaderUserUnit.cachedTransform.position);

        float lerp = 0f;
        while (lerp < 1f || stateFocus.ReachedGoalPos() == false)
        {
            // lerp grows by 2.5 per second, so the zoom reaches minZoom after about 0.4 seconds.
            // Mathf.Lerp clamps t above 1, and the loop keeps running until the camera reaches the
            // goal position.
            lerp += (Time.deltaTime * 2.5f);
            GameManager.Instance._battleCamCtrl.GetComponent<Camera>().orthographicSize = Mathf.Lerp(maxZoom, minZoom, lerp);
            yield return null;
        }

        _stageMgr.ChangeState(BattleStateId.PLAY);
    }

    private IEnumerator PlayCloudEffect()
    {
        GameObject prefab = GameManager.Instance._battleInfo._cloudEffPrefab;
        // The instance copies the prefab's position and scale.
        _cloudEffObj = GameObject.Instantiate(prefab) as GameObject;
        _cloudEffObj.transform.position = prefab.transform.position;
        _cloudEffObj.transform.localScale = prefab.transform.localScale;

        ParticleSystem ps = _cloudEffObj.GetComponent<ParticleSystem>();
        // Waits for the particle system's duration before the coroutine ends.
        yield return new WaitForSeconds(ps.duration);
    }

    public override void OnExit()
    {
        if (_cloudEffObj != null)
            GameObject.Destroy(_cloudEffObj);

        base.OnExit();
    }
}
