/*
 * Draws one reward row for the package currently selected in the parent popup. Its data index
 * counts the selected package's rewards, not the package list. It registers with the scroll item
 * the same way package rows do and redraws on Start or on the "refresh" command. It shows the
 * first reward item's icon and amount, the level label, the claimed state and the claim button.
 * Its buttons forward to the popup's ShowTooltip or OnGetReward.
 */
using ns;
using UnityEngine;
using UnityEngine.Events;

public class LevelUpPackageUI_RewardItem : MonoBehaviour
{
	public UISprite _rewardIcon;
	public UILabel _rewardAmount;
	public UILabel _limitUserLevel;
	public UIButton _addedRewardButton;
	public UIButton _getRewardButton;
	public GameObject _completeRewardRoot;
	public GameObject _noCompleteRewardRoot;

	LevelUpPackageUI _parent = null;

	public LevelUpPackageUI_RewardItem()
	{
	}

	LevelUpPackageUI GetParent()
	{
		if(null == _parent)
		{
			_parent = GetComponentInParent<LevelUpPackageUI>();
		}

		return _parent;
	}

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int dataIndex)
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		if (itemScript.itemDataIndex != dataIndex)
		{
			return;
		}

		switch (eventType)
		{
			case UIInfiniteScrollItem.EventType.Start:
			{
				RefreshUI(itemScript.itemDataIndex);
				break;
			}

			case UIInfiniteScrollItem.EventType.OnClick:
			{
				// A plain row click does nothing; only the row's buttons act.
				break;
			}
		}
	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		string cmd = param1 as string;
		if(string.IsNullOrEmpty(cmd))
		{
			return;
		}

		if(cmd == "refresh")
		{
			RefreshUI(itemScript.itemDataIndex);
		}
	}

	// Use this for initialization
	void Start()
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null != itemScript)
		{
			itemScript.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(ItemNotifyCallback));
			itemScript.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			RefreshUI(itemScript.itemDataIndex);
		}
	}

	public void RefreshUI(int dataIndex)
	{
		LevelUpPackageUI parent = GetParent();
		if (null == parent)
		{
			return;
		}

		LevelUpPackageItem pkg = parent.GetSelectedPackage();
		if(null == pkg || pkg.IsEmpty())
		{
			return;
		}

		LevelUpPackageRewardItem reward = pkg.GetRewardAt(dataIndex);
		if(null == reward || reward.IsEmpty())
		{
			return;
		}

		// Only reward item 0 is shown, looked up by its type. Without item data the row is left as
		// it was.
		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData_byType(reward.GetRewardItemType(0));
		if(null == itemInfo)
		{
			return;
		}

		if (null != _rewardIcon)
		{
			_rewardIcon.spriteName = itemInfo.icon_resouce;
			_rewardIcon.gameObject.SetActive(_rewardIcon.isValid);
		}

		if (null != _rewardAmount)
		{
			_rewardAmount.text = string.Format("x {0}", StringUtil.NumberText(reward.GetRewardItemAmount(0)));
		}

		if (null != _limitUserLevel)
		{
			// RequireLevel 0 means the reward can be claimed at once; any other value shows as
			// "Lv.N".
			if (reward.RequireLevel == 0)
			{
				_limitUserLevel.text = StringUtil.GetString("RewardAtOnce");
			}
			else
			{
				_limitUserLevel.text = string.Format("Lv.{0}", reward.RequireLevel);
			}
		}

		if (null != _completeRewardRoot)
		{
			_completeRewardRoot.SetActive(reward.IsComplete);
		}

		if (null != _noCompleteRewardRoot)
		{
			_noCompleteRewardRoot.SetActive(false == reward.IsComplete);
		}

		if(null != _addedRewardButton)
		{
			// Shown only when the reward holds more than one item. It opens the tooltip that lists
			// them all.
			_addedRewardButton.gameObject.SetActive(reward.RewardItemCount > 1);
		}

		if(null != _getRewardButton)
		{
			// The claim button is hidden until the package is bought and again once the reward is
			// claimed. Below the required level it is shown but disabled. Example: RequireLevel 20
			// with user level 18 gives a visible, disabled button.
			bool buyed = pkg.BuyCount > 0;
			if (buyed == false || reward.IsComplete)
			{
				_getRewardButton.gameObject.SetActive(false);
			}
			else
			{
				int userLevel = Single<GameInfo>.Instance.User.Level;
				_getRewardButton.gameObject.SetActive(true);
				_getRewardButton.isEnabled = (userLevel >= reward.RequireLevel);
			}
		}
	}

	public void OnClick_AddReward()
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		LevelUpPackageUI parent = GetParent();
		if (null != parent)
		{
			// Passes this row's world position; the tooltip takes only its x.
			parent.ShowTooltip(itemScript.itemDataIndex, transform.position);
		}
	}

	public void OnClick_GetReward()
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		LevelUpPackageUI parent = GetParent();
		if (null == parent)
		{
			return;
		}

		parent.OnGetReward(itemScript.itemDataIndex);
	}
}
