/*
 * Shows the result popup after a dungeon is cleared at once. SetData must be called before the
 * popup opens: it stores the leave-dungeon response and a snapshot of the heroes as they were
 * before the clear. OnOpen then calls SetUI, which writes the account, hero and gold gains into
 * labels and instantiates one reward slot per item in the response. It also creates one hero slot
 * per deck hero that appears in the snapshot, then starts each hero slot's result animation.
 * OnClose destroys every created slot and drops the response, so the popup can be opened again
 * with fresh data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ImmediatelyClearResultUI : wUIPopup
{
    #region Member Variable
    /// <summary>
    /// Response set by SetData and read by every setup step; SetUI does nothing while it is null,
    /// and OnClose sets it back to null.
    /// </summary>
    private RES_LEAVE_DUNGEON resUseAutoClear;

    /// <summary>
    /// Transforms of the instantiated reward slots, kept so ClearRewardItems can destroy them on
    /// close.
    /// </summary>
    private List<Transform> rewardItems = new List<Transform>();
    /// <summary>
    /// Transforms of the instantiated hero slots; ClearHeroItems destroys them, and StartResultShow
    /// walks this list to start each slot's animation.
    /// </summary>
    private List<Transform> heroItems = new List<Transform>();
    #endregion Member Variable

    #region Property
    #endregion Property

    #region Unity Event
    #endregion Unity Event

    #region Override
    public GameObject heroItemGrid;
    public GameObject heroItemPrefab;

    public GameObject rewardItemGrid;
    public GameObject rewardItemPrefab;
    public GameObject scrollViewPanel;

    public UILabel lbAccountExp;
    public UILabel lbHeroExp;
    public UILabel lbGoldExp;

    /// <summary>
    /// Pre-clear hero snapshot used to find each hero's level and experience before the gains.
    /// MakeSlotHeroItem iterates it, so it has to be set whenever the deck holds a hero.
    /// </summary>
    private List<HeroSlot> _oldHeroList;

    public ImmediatelyClearResultUI() : base(eUI.ImmediatelyClearResult)
    {
     }

    /// <summary>
    /// Has to run before OnOpen, because OnOpen builds the whole UI from these two values straight
    /// away.
    /// </summary>
    public void SetData(RES_LEAVE_DUNGEON res, List<HeroSlot> oldHeroList)
    {
        resUseAutoClear = res;
        _oldHeroList = oldHeroList;
    }

    public override void OnClose()
    {
        base.OnClose();

        // Destroying the slots here stops the lists from growing across openings; without it, a
        // second open would add new slots beside the old ones.
        ClearRewardItems();
        ClearHeroItems();

        resUseAutoClear = null;
    }

    private void ClearRewardItems()
    {
        foreach (Transform trans in rewardItems)
        {
            Destroy(trans.gameObject);
        }
       
        rewardItems.Clear();
    }

    private void ClearHeroItems()
    {
        foreach (Transform trans in heroItems)
        {
            Destroy(trans.gameObject);
        }

        heroItems.Clear();
    }

    /// <summary>
    /// Returns early only when Reward is null, but the slots themselves come from ItemData, one
    /// slot per entry.
    /// </summary>
    private void SetupRewordItems()
    {
        if (resUseAutoClear.Reward == null)
        {
            NSDebug.DebugLog("ImmediatelyClearResultUI :: resUseAutoClear.Reward == null");
            return;
        }

        foreach (var item in resUseAutoClear.ItemData)
        {
            MakeSlotRewrodItem(item);
        }        
    }

    /// <summary>
    /// Reads the current work deck from TroopOrganizationInfo; it logs and returns null when there
    /// is none.
    /// </summary>
    private InventoryDeck GetUserDeck()
    {
        InventoryDeck userDeck = TroopOrganizationInfo.Instance.WorkDeck;

        if (userDeck == null)
        {
            NSDebug.DebugLog("ImmediatelyClearResultUI :: userDeck == null");
            return null;
        }

        return userDeck;
    }

    private void SetupHeroItems()
    {
        if (GetUserDeck() == null)
        {
            return;
        }

        // The deck is fetched again on every pass. Each index is handed to MakeSlotHeroItem, which
        // skips empty slots.
        for (int i = 0; i < GetUserDeck().Count; ++i)
        {
            MakeSlotHeroItem(i);
        }

        // The animation starts only after all hero slots exist, so every slot in heroItems gets
        // its coroutine.
        On_End_AdvImmediatelyClearResultAnim();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        SetUI();
    }

    /// <summary>
    /// Order: labels first, then reward slots, then hero slots together with their animation.
    /// </summary>
    public void SetUI()
    {
        if (resUseAutoClear == null)
        {
            NSDebug.DebugLog("ImmediatelyClearResultUI :: resUseAutoClear == null");
            return;
        }

        SetRewordPoints();
        SetupRewordItems();

        SetupHeroItems();
    }

    private void SetRewordPoints()
    {
        if (lbAccountExp != null)
        {
            // Each gain is shown with a leading plus sign, e.g. a UserExp of 1500 becomes "+"
            // followed by NumberText's formatting of 1500.
            lbAccountExp.text = "+" + StringUtil.NumberText(resUseAutoClear.UserExp);
        }
        if (lbHeroExp != null)
        {
            lbHeroExp.text = "+" + StringUtil.NumberText(resUseAutoClear.HeroExp);
        }
        if (lbGoldExp != null)
        {
            lbGoldExp.text = "+" + StringUtil.NumberText(resUseAutoClear.Gold);
        }
    }
    #endregion Override

    #region Reward Item
    /// <summary>
    /// Reposition and ResetPosition run after every added slot, so the grid layout and the scroll
    /// view follow the growing list.
    /// </summary>
    private void MakeSlotRewrodItem(GameItemData item)
    {
        GameObject obj = Instantiate(rewardItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        obj.transform.parent = rewardItemGrid.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);

        this.rewardItems.Add(obj.transform);
        this.rewardItemGrid.GetComponent<UIGrid>().Reposition();
        scrollViewPanel.GetComponent<UIScrollView>().ResetPosition();

        ImmediatelyClearResultUIReward rewardUI = obj.GetComponent<ImmediatelyClearResultUIReward>();
        if(rewardUI == null)
        {
            NSDebug.DebugLog("ImmediatelyClearResultUI::MakeSlotRewrodItem  rewardInfo == null");
            return;
        }

        // ItemCode is converted to int for the item table lookup. When no entry is found, the slot
        // stays in the grid showing only what the prefab shows.
        var itemInfo = DbManager.Instance._data_Item_List.GetData(System.Convert.ToInt32(item.ItemCode));
        if(itemInfo == null)
        {
            return;
        }
        
        rewardUI.SetItemInfo(itemInfo, item.ItemCount);
    }
    #endregion Reward Item


    #region Hero Item
    private void On_End_AdvImmediatelyClearResultAnim()
    {
        StartCoroutine(StartResultShow());
    }

    /// <summary>
    /// Each hero slot's coroutine is started on its own, so all slots animate at the same time
    /// rather than one after another. The three-second wait only delays the end of this coroutine.
    /// </summary>
    private IEnumerator StartResultShow()
    {
        foreach (Transform item in heroItems)
        {
            StartCoroutine(item.GetComponent<ImmediatelyClearResultUIHero>().StartResultShow());
        }

        yield return new WaitForSeconds(3.0f);
    }

    /// <summary>
    /// Builds a slot only when the deck slot at index holds a hero (HeroID not 0) that also appears
    /// in the snapshot. The slot shows the snapshot hero advanced by the gained experience.
    /// </summary>
    private void MakeSlotHeroItem(int index)
    {
        HeroSlot heroSlot = GetUserDeck().GetInvenHero(index);
        if(heroSlot == null)
        {
            return;
        }

        if(heroSlot.HeroID == 0)
        {
            return;
        }

        // oldHero
        HeroSlot oldHeroSlot = new HeroSlot();
        // Heroes are matched by HeroID. Copying into a new slot means the Exp and Level changes
        // below touch this new object, not the snapshot entry.
        foreach(HeroSlot item in _oldHeroList)
        {
            if(heroSlot.HeroID == item.HeroID)
            {
                oldHeroSlot.Copy(item);
                break;
            }
        }

        if(oldHeroSlot == null)
        {
            return;
        }

        // HeroID stays 0 when no snapshot entry matched, so heroes missing from the snapshot get
        // no slot.
        if (oldHeroSlot.HeroID == 0)
        {
            return;
        }

        GameObject obj = Instantiate(heroItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        obj.transform.parent = heroItemGrid.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);

        this.heroItems.Add(obj.transform);
        this.heroItemGrid.GetComponent<UIGrid>().Reposition();

        ImmediatelyClearResultUIHero unitUi = obj.GetComponent<ImmediatelyClearResultUIHero>();
        if (unitUi == null)
        {
            NSDebug.DebugLog("ImmediatelyClearResultUI::MakeSlotHeroItem  heroInfo == null");
            return;
        }

        // need to check level up
        int givingExp = (int)resUseAutoClear.HeroExp;
        int beforeLevel = oldHeroSlot.Level;
        int remainExp = 0; // Max 까지 가는 남은 것..

        // maxExp is read before the level is recomputed, so the gauge is measured against the
        // pre-clear level's maximum.
        int maxExp = oldHeroSlot.MaxExp;        
        int newLevel = oldHeroSlot.CalcNewLevel(oldHeroSlot.Level, givingExp, out remainExp); // new 비교
        oldHeroSlot.Exp = remainExp; // set

        // Example: remainExp 300 and maxExp 1200 give a gauge of 0.25. With maxExp 0 the float
        // division yields infinity or NaN, not an exception.
        unitUi._gaugeValue = (float)remainExp / (float)maxExp;
        if (unitUi._expLb != null)
        {

            unitUi._expLb.text = "+" + givingExp.ToString();
        }
        // The label text and the flag are set only when CalcNewLevel returns a higher level; the
        // hero row turns the flag into a blinking label.
        if (newLevel > beforeLevel)
        {
            oldHeroSlot.Level = newLevel;

            if (unitUi._levelUpLb != null)
            {
                unitUi._levelUpLb.text = "Level Up";
            }
            unitUi._levelUp = true;
        }
       
        // The hero item receives the adjusted copy, so it shows the post-clear level together with
        // the deck index.
        unitUi.item.SetHero(oldHeroSlot, index);        
    }

    private void UpdateUsedMark()
    {
    }
    #endregion Hero Item
}
