/*
 * Shows both colosseum troops side by side from the colosseum deck data in HeroDeck (indices 0 and
 * 1), not from the editing WorkDecks. OnInitialize builds one slot image per anchor for each
 * troop. OnRefreshUI redraws both rows, their set-buff icons and each troop's summed battle score.
 * The deck setting popup refreshes this one after a successful save. TempBattleStart builds battle
 * data from the two WorkDecks and switches to the battle scene.
 */
using System;
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

public class ColosseumEntireDeckUI : wUIPopup
{
    /// <summary>
    /// The values 0 and 1 are cast straight to the deck index passed to GetDeck.
    /// </summary>
    private enum etroopType {FIRST = 0, SECOND = 1}

    public UILabel _firstDeckBattleScore;
    public UILabel _secondDeckBattleScore;
    public GameObject[] _firstDeckHeroes;
    public GameObject[] _secondDeckHeroes;

    public SetBuffIconController _firstSetIcon;
    public SetBuffIconController _secondSetIcon;

    public UIButton _battleStartBatton;

    private GameObject _itemPrefab;
    /// <summary>
    /// Each list runs parallel to its anchor array; null entries stand for null anchors so indices
    /// stay aligned.
    /// </summary>
    private List<HeroSlotImage_Long> _firstSlots = new List<HeroSlotImage_Long>();
    private List<HeroSlotImage_Long> _secondSlots = new List<HeroSlotImage_Long>();
    
    public ColosseumEntireDeckUI()
        : base(eUI.ColosseumEntireDeckUI)
    { }

    public override void OnInitialize()
    {
        base.OnInitialize();

        _firstSlots.Clear();
        _secondSlots.Clear();

        if (_itemPrefab == null)
        {
            _itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/HeroItem_Long") as GameObject;
        }

        //첫번째 덱
        if (_firstDeckHeroes != null)
        {
            for (int i = 0; i < _firstDeckHeroes.Length; i++)
            {
                HeroSlotImage_Long ui = null;

                GameObject go = _firstDeckHeroes[i];
                if (go != null)
                {
                    GameObject _item = GameObject.Instantiate(_itemPrefab) as GameObject;
                    _item.transform.parent = go.transform;
                    _item.transform.localScale = Vector3.one;
                    _item.transform.localPosition = Vector3.zero;

                    ui = _item.GetComponent<HeroSlotImage_Long>();
                    if (ui != null)
                    {
                        ui.SetEnemy(false);
                    }
                }

                // Added even when null to keep index i matching anchor i.
                _firstSlots.Add(ui);
            }
        }

        //두번째 덱
        if (_secondDeckHeroes != null)
        {
            for (int i = 0; i < _secondDeckHeroes.Length; i++)
            {
                HeroSlotImage_Long ui = null;

                GameObject go = _secondDeckHeroes[i];
                if (go != null)
                {
                    GameObject _item = GameObject.Instantiate(_itemPrefab) as GameObject;
                    _item.transform.parent = go.transform;
                    _item.transform.localScale = Vector3.one;
                    _item.transform.localPosition = Vector3.zero;

                    ui = _item.GetComponent<HeroSlotImage_Long>();
                    if (ui != null)
                    {
                        ui.SetEnemy(false);
                    }
                }

                _secondSlots.Add(ui);
            }
        }
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // Each row is redrawn only when its deck exists; otherwise its images and icons keep their
        // earlier state.
        UpdateFirstDeck();
        UpdateSecondDeck();

        if (_firstDeckBattleScore != null)
        {
            // Each score label is filled only when it is assigned.
            int battleScore = CalcMyBattleScore(etroopType.FIRST);
            _firstDeckBattleScore.text = StringUtil.NumberText(battleScore);
        }
        if(_secondDeckBattleScore != null)
        {
            int battleScore = CalcMyBattleScore(etroopType.SECOND);
            _secondDeckBattleScore.text = StringUtil.NumberText(battleScore);
        }
    }

    private int CalcMyBattleScore(ColosseumEntireDeckUI.etroopType type)
    {
        // Sums BattleScore over the non-empty heroes in the troop's deck. It returns 0 for a
        // missing or empty deck, so unlike the setting popup the label then reads NumberText(0).
        int battleStat = 0;
        InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, (int)type);
        if (deck != null)
        {
            for (int i = 0; i < deck.Count; i++)
            {
                HeroSlot invenHero = deck.GetInvenHero(i);
                if (invenHero != null &&
                    !invenHero.IsEmpty())
                {
                    battleStat += invenHero.BattleScore;
                }
            }
        }
        return battleStat;
    }

    public void UpdateFirstDeck()
    {
        InventoryDeck _deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum,0);
        if (_deck != null)
        {
            for (int i = 0; i < _firstSlots.Count; i++)
            {
                HeroSlotImage_Long slot = _firstSlots[i];
                if (slot != null)
                {
                    // Null images are skipped. Each remaining image gets the inventory hero at the
                    // same slot index, which may be null.
                    HeroSlot invenHero = _deck.GetInvenHero(i);
                    slot.Setup(invenHero,false);
                }
            }

            // The set-buff icons follow the same deck, troop 1 here and troop 2 in
            // UpdateSecondDeck.
            _firstSetIcon.Setup(_deck);
        }
    }

    public void UpdateSecondDeck()
    {
        InventoryDeck _deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, 1);
        if (_deck != null)
        {
            for (int i = 0; i < _secondSlots.Count; i++)
            {
                HeroSlotImage_Long slot = _secondSlots[i];
                if (slot != null)
                {
                    HeroSlot invenHero = _deck.GetInvenHero(i);
                    slot.Setup(invenHero,false);
                }
            }

            _secondSetIcon.Setup(_deck);
        }
    }

    public void TempBattleStart()
    {
        SD_ColosseumBattleStart battleInfo = new SD_ColosseumBattleStart();
        battleInfo.myDeckIndex = 2;
        // Both sides get the player's own conquest area count as their territory count.
        battleInfo._myTerritoryCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        battleInfo._enemyTerritoryCount = battleInfo._myTerritoryCount;
        battleInfo.battleKey = "asdf";

        AttackTargetInfo myInfo = new AttackTargetInfo();
        AttackTargetInfo enemyInfo = new AttackTargetInfo();

        myInfo.Name     = "TestPlayer";
        enemyInfo.Name  = "TestPlayer";

        myInfo.Level    = 1;
        enemyInfo.Level = 1;

        //인벤의 정보에서, 전투에 필요한 정보만 빼서 덱화 시킨다.
        HeroDeck tempDeck = new HeroDeck();
        // Reads five slots from troop 1's WorkDeck. Each slot's HeroID is looked up in the
        // inventory and copied with its PosX and PosY into tempDeck, which is then copied into
        // myInfo's deck.
        for (int i = 0; i < 5; i++)
        {
            InventoryDeck workDeck = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.WorkDeck;
            HeroSlot invenHero = null;
            invenHero = ns.Single<GameInfo>.Instance.HeroInven.GetHero(workDeck.GetSlot(i).HeroID);

            tempDeck.SetSlot(i, invenHero, workDeck.GetSlot(i).PosX, workDeck.GetSlot(i).PosY);
        }
        HeroDeck.Copy(tempDeck, myInfo.GetDeck());

        // tempDeck is cleared and reused for troop 2, whose heroes become enemyInfo's deck.
        tempDeck.ClearDeck();
        for (int i = 0; i < 5; i++)
        {
            InventoryDeck workDeck = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.WorkDeck;
            HeroSlot invenHero = null;
            invenHero = ns.Single<GameInfo>.Instance.HeroInven.GetHero(workDeck.GetSlot(i).HeroID);

            tempDeck.SetSlot(i, invenHero, workDeck.GetSlot(i).PosX, workDeck.GetSlot(i).PosY);
        }
        HeroDeck.Copy(tempDeck, enemyInfo.GetDeck());


        // The player entry is added before the opponent entry.
        battleInfo.targetList.Add(myInfo);
        battleInfo.targetList.Add(enemyInfo);


        SceneBase currScene = ns.Single<SceneManager>.Instance.CurrScene;
        if (currScene != null)
        {
            // The scene changes only when a current scene exists; otherwise the built data is
            // dropped.
            currScene.ChangeScene(eScene.Battle, battleInfo);
        }
    }

    #region OnClick
    public void OnClick_OpenColosseumDeckSettingUI()
    {
        UIManager.Instance.OpenColosseumDeckSettingUI();
    } 
    #endregion
}
