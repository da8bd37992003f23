/*
 * Sends a tutorial step request to the game server as soon as the action is built, and finishes
 * the action on its first allowed update without waiting for the reply. On a successful reply the
 * callback finishes whatever action is active and sets Tutorial.Step. Unless skipping everything,
 * it also adds the returned items to the inventory and registers the actions of the requested
 * step. On failure the player may retry the same step or give up; giving up finishes the active
 * action and closes the tutorial UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TutorialAction
{
    public class Common_ReqTutorial : Base
    {
        /// <summary>
        /// True while a request is outstanding; it is cleared at the end of the server callback on
        /// both success and failure.
        /// </summary>
        private bool _busy;
        private int _nextStep;
        private bool isPopup;
        private bool _isSkipALL;

        public Common_ReqTutorial(Tutorial tutor, int nextStep, bool is_popup = false, bool isSkipALL = false)
            : base(tutor, 0)
        {
            this._nextStep = nextStep;
            this.isPopup = is_popup;
            // The skip button stays hidden while this action is active, because
            // TutorialUI.OnUpdate shows it only when isEnabled_SkipBt is set.
            this.isEnabled_SkipBt = false;
            this._isSkipALL = isSkipALL;
            Tutorial.Instance.StartChildCoroutine(this.RequestTutorial(this._nextStep));
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }
            Tutorial.ActiveAction.State = TutorialState.Finished;
            return true;
        }

        /// <summary>
        /// Adds an item to the item inventory only when its ItemIDX exists in the item table; null
        /// items and unknown IDs are ignored.
        /// </summary>
        private void ApplyInvenItem(eNetData.Common.Item data)
        {
            if (data == null)
            {
                return;
            }
            ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(data.ItemIDX);
            if (itemInfo == null)
            {
                return;
            }
            ns.Single<GameInfo>.Instance.ItemInven.AddItem(data);
        }

        public IEnumerator RequestTutorial(int step)
        {
            // A call made while an earlier request is still outstanding exits without sending
            // anything.
            if (this._busy)
            {
                yield break;
            }
            this._busy = true;
            GameServer.Instance.Request.request_Tutorial(step, 0, delegate(object data, eNetData.Common.eResType state)
            {
                eNetData.Common.RES_TUTORIAL res_TUTORIAL = data as eNetData.Common.RES_TUTORIAL;
                if (state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    if (Tutorial.ActiveAction != null)
                    {
                        Tutorial.ActiveAction.State = TutorialState.Finished;
                    }
                    // When skipping everything, rewards are not applied and no further action is
                    // registered, but the step still advances. It advances first, as the next
                    // step's own request may be answered while its actions are registered.
                    Tutorial.Step = this._nextStep;
                    if (!this._isSkipALL)
                    {
                        if (res_TUTORIAL != null)
                        {
                            if (res_TUTORIAL.ChangeInfo != null)
                            {
                                // Set when any returned item is a soul stone or hero enchant, so
                                // the hero inventory is sorted and the update message is sent once
                                // after the loop rather than once per item. For example, three
                                // items that include one soul stone give a single sort.
                                bool heroItemAdded = false;
                                for (int i = 0; i < res_TUTORIAL.ChangeInfo.Count; i++)
                                {
                                    eNetData.Common.Item item = res_TUTORIAL.ChangeInfo[i];
                                    if (item != null)
                                    {
                                        this.ApplyInvenItem(item);
                                        eDetailItemType itemType = (eDetailItemType)item.ItemType;
                                        if (itemType == eDetailItemType.SoulStone || itemType == eDetailItemType.HeroEnchant)
                                        {
                                            heroItemAdded = true;
                                        }
                                    }
                                }
                                if (heroItemAdded)
                                {
                                    ns.Single<GameInfo>.Instance.HeroInven.Sort();
                                    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
                                }
                            }
                            else
                            {
                                NSDebug.DebugLog("RES_TUTORIAL res.ChangeInfo == null");
                            }
                        }
                        else
                        {
                            NSDebug.DebugLog("RES_TUTORIAL res == null");
                        }
                        // Registers the actions of the requested step, which equals _nextStep
                        // whenever the request came from the constructor or from its retry.
                        Tutorial.Instance.RegisterAction(step);
                    }
                    NSDebug.DebugLog("Tutorial.Step : " + Tutorial.Step);
                    if (this.isPopup)
                    {
                        // A confirmation popup appears only when the action was built with
                        // is_popup; an empty or missing string becomes a single space.
                        string message = StringUtil.GetString("Tutorial_SkipMsg", new object[0]);
                        if (string.IsNullOrEmpty(message))
                        {
                            NSDebug.DebugLogError("string strMsg = null");
                            message = " ";
                        }
                        UIManager.Instance.OpenMessageBox1(string.Empty, message, delegate
                        {
                        });
                    }
                }
                else
                {
                    string message = StringUtil.GetString("Tutorial_Connect", new object[0]);
                    // Retry sends the same step again. By the time the player presses it, _busy
                    // has already been cleared at the end of this callback, so the new request is
                    // not dropped.
                    UIManager.Instance.OpenMessageBox2(string.Empty, message, delegate
                    {
                        Tutorial.Instance.StartChildCoroutine(this.RequestTutorial(step));
                    }, delegate
                    {
                        // Giving up finishes the current action and closes the tutorial UI without
                        // changing Tutorial.Step.
                        if (Tutorial.ActiveAction != null)
                        {
                            Tutorial.ActiveAction.State = TutorialState.Finished;
                        }
                        Tutorial.CloseUI();
                    });
                }
                this._busy = false;
            });
            yield break;
        }
    }
}
