/*
 * Runs an in-game text console. Each line typed into _cmdLine is stripped of NGUI markup, echoed
 * in red to _textArea, split on spaces and dispatched through _cmdMap by its lowercased first
 * word; OnInitialize fills that map. Some commands print local information (help, memory figures
 * from the Unity Profiler, ClientData settings, the item inventory) or change the game locale. The
 * rest build a request URL on the game server address with the current user name and send it as a
 * WWW request in a coroutine. Unknown commands are echoed and otherwise ignored, and the button
 * callbacks at the end route into the same methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleUI : wUIDialog
{
	/// <summary>
	/// Pairs a byte threshold with the suffix letter that GetMemSizeString prints for it.
	/// </summary>
	struct UnitSize
	{
		public long size;
		public char ch;

		public UnitSize(char c, long s)
		{
			this.size = s;
			this.ch = c;
		}
	};

    /// <summary>
    /// Every command handler takes up to three arguments, and missing ones arrive as null.
    /// </summary>
    delegate void ConsoleCommandCallback(string arg1, string arg2, string arg3);

    /// <summary>
    /// Maps lowercased command words to their handlers; it is filled once in OnInitialize.
    /// </summary>
    Dictionary<string, ConsoleCommandCallback> _cmdMap = new Dictionary<string, ConsoleCommandCallback>();
    /// <summary>
    /// The units are ordered from largest to smallest because GetMemSizeString picks the first unit
    /// the size reaches. The values 1073741824, 1048576 and 1024 still fit in int before widening
    /// to long.
    /// </summary>
    UnitSize[] _units = new UnitSize[]{new UnitSize('G', 1024 * 1024 * 1024),
                                               new UnitSize('M', 1024 * 1024),
                                               new UnitSize('K', 1024)};

    public UIInput   _cmdLine;
    public UITextList _textArea;



    //------------------------------------------------------------------------------
    public ConsoleUI() : base(eUI.Console) { }
    //------------------------------------------------------------------------------
    public override void OnInitialize()
    {
        base.OnInitialize();

        SetOpenEffect(false);
        
        // Dictionary.Add throws on a duplicate key, so the table is filled only while it is empty,
        // and a repeated OnInitialize leaves it unchanged.
        if (_cmdMap.Count <= 0) {
            _cmdMap.Add("help", OnCommand_Help);
            _cmdMap.Add("test", OnCommand_Test);
            _cmdMap.Add("mem", OnCommand_Memory);
            _cmdMap.Add("lang", OnCommand_Language);
            _cmdMap.Add("cli", OnCommand_ClientInfo);
            _cmdMap.Add("cash", OnCommand_GetCash);
            _cmdMap.Add("item", OnCommand_GetItem);
            _cmdMap.Add("exp", OnCommand_GetExp);
            _cmdMap.Add("itemlist", OnCommand_ItemList);
            _cmdMap.Add("post_point", OnCommand_PostPoint);
            _cmdMap.Add("post_item", OnCommand_PostItem);
        }
    }
    //------------------------------------------------------------------------------
    public override void OnOpen(params object[] _params)
    {
        base.OnOpen();

        // Each open starts with an empty, unfocused command line.
        _cmdLine.value = string.Empty;
        _cmdLine.isSelected = false;
    }
    //------------------------------------------------------------------------------
    public override void OnClose()
    {
        base.OnClose();
    }
    //------------------------------------------------------------------------------
    void AddMessage(string msg)
    {
        // Null or empty text is dropped rather than added as a blank line.
        if (string.IsNullOrEmpty(msg) == false) {
            _textArea.Add(msg);
        }
    }
    //------------------------------------------------------------------------------
    void AddCmdMessage(string msg)
    {
        if (string.IsNullOrEmpty(msg) == false) {
            // NGUI color markup shows the echoed command in red, prefixed with "> ".
            _textArea.Add(string.Format("[FF0000]> {0}[-]", msg));
        }
    }
    //------------------------------------------------------------------------------
    long CalcMemorySize<T>() where T : UnityEngine.Object 
	{ 
		long memory = 0;
		
		// Every loaded object of the type, including assets and inactive objects, is collected and
		// its profiler size added; the result is 0 when none are found.
		UnityEngine.Object[] resources = Resources.FindObjectsOfTypeAll(typeof(T));
		if (resources != null) {
            for (int i = 0; i < resources.Length; ++i) {
                memory += Profiler.GetRuntimeMemorySize(resources[i]);
			}
		}
		
		return memory;
	}
    //------------------------------------------------------------------------------
    string GetMemSizeString(long size)
    {
        // Returns at the first unit the size reaches, with two truncated decimals. For example,
        // 1572864 is below G but reaches M, giving 1 and (524288*100)/1048576 = 50, so "1.50M".
        // Likewise, 1535 gives 1 and 49 (49.9 truncated), so "1.49K".
        for (int i = 0; i < _units.Length; ++i) {
            long bytes = _units[i].size;
            char unit = _units[i].ch;

            if (size >= bytes) {
                long unitSize = size / bytes;
                long unitDecimal = (size % bytes) * 100 / bytes;
                // A zero fraction drops the decimals, so 1048576 prints "1M", and 1030 also prints
                // "1K" because 6*100/1024 truncates to 0. The {1:00} format pads a fraction such
                // as 5 to "05".
                if (unitDecimal > 0) {
                    return string.Format("{0}.{1:00}{2}", unitSize, unitDecimal, unit);
                } else {
                    return string.Format("{0}{1}", unitSize, unit);
                }
            }
        }

        // Sizes below 1024, including zero, print as plain bytes, such as "500B".
        return string.Format("{0}B", size);
    }
    //------------------------------------------------------------------------------
    void ShowHelp()
    {
        AddMessage("-- command list");
        AddMessage("    [FFA000]help[-] : this message");
        AddMessage("    [FFA000]test[-] : test function.");
        AddMessage("    [FFA000]mem[-] : show memory info.");
        AddMessage("    [FFA000]mem res[-] : show resource memory size.");
        AddMessage("    [FFA000]lang (open/eng/kor/jpn/chn/twn)[-] : select language.");
        AddMessage("    [FFA000]cli[-] : show client info.");
        AddMessage("    [FFA000]cash amount[-] : get cash.");
        AddMessage("    [FFA000]item code amount[-] : get item.");
        AddMessage("    [FFA000]exp user_exp hero_exp[-] : get user&hero exp.");
        AddMessage("    [FFA000]itemlist[-] : show inventory item list.");
        AddMessage("    [FFA000]post stamina amount : get stamina.");
        AddMessage("    [FFA000]post gold amount : get gold.");
    }
    //------------------------------------------------------------------------------
    void ShowMemoryInfo()
    {
        // Reads the Mono heap totals and Unity's overall allocated, reserved and unused reserved
        // memory, each formatted by GetMemSizeString. A build hint follows when Debug.isDebugBuild
        // is false.
        long nowHeapSize      = Profiler.GetMonoHeapSize();
        long nowUsedSize      = Profiler.GetMonoUsedSize();
        long totalAllocMemory = Profiler.GetTotalAllocatedMemory();
        long totalReservMemory = Profiler.GetTotalReservedMemory();
        long unusedReservMemory = Profiler.GetTotalUnusedReservedMemory();

        AddMessage("-- memory info");
        AddMessage(string.Format("    * Mono Heap Size: [FFA000]{0}[-]", GetMemSizeString(nowHeapSize)));
        AddMessage(string.Format("    * Mono Used Size: [FFA000]{0}[-]", GetMemSizeString(nowUsedSize)));
        AddMessage(string.Format("    * Total Allocated Memory: [FFA000]{0}[-]", GetMemSizeString(totalAllocMemory)));
        AddMessage(string.Format("    * Total Reserved Memory: [FFA000]{0}[-]", GetMemSizeString(totalReservMemory)));
        AddMessage(string.Format("    * Total Unused Reserved Memory: [FFA000]{0}[-]", GetMemSizeString(unusedReservMemory)));
        if (Debug.isDebugBuild == false) {
            AddMessage("Please build a [FF0000]development version[-].");
        }
    }
    //------------------------------------------------------------------------------
    void ShowResourceMemory()
    {        
        // The Object figure covers everything the per-type figures cover, so the lines overlap
        // rather than add up. Each call does its own full scan of loaded objects.
        long allSize  = CalcMemorySize<UnityEngine.Object>();        
        long texSize  = CalcMemorySize<Texture>();
        long audSize  = CalcMemorySize<AudioClip>();
        long meshSize = CalcMemorySize<Mesh>();
        long matSize  = CalcMemorySize<Material>();
        long objSize  = CalcMemorySize<GameObject>();
        long compSize = CalcMemorySize<Component>();

        AddMessage("-- resource memory");
        AddMessage(string.Format("    * All object: [FFA000]{0}[-]", GetMemSizeString(allSize)));
        AddMessage(string.Format("    * Texture: [FFA000]{0}[-]", GetMemSizeString(texSize)));
        AddMessage(string.Format("    * AutioClip: [FFA000]{0}[-]", GetMemSizeString(audSize)));
        AddMessage(string.Format("    * Mesh: [FFA000]{0}[-]", GetMemSizeString(meshSize)));
        AddMessage(string.Format("    * Material: [FFA000]{0}[-]", GetMemSizeString(matSize)));
        AddMessage(string.Format("    * GameObject: [FFA000]{0}[-]", GetMemSizeString(objSize)));
        AddMessage(string.Format("    * Component: [FFA000]{0}[-]", GetMemSizeString(compSize)));
        if (Debug.isDebugBuild == false) {
            AddMessage("Please build a [FF0000]development version[-].");
        }
    }
    //------------------------------------------------------------------------------
    void ShowClientInfo()
    {
        AddMessage("-- client info");

        // Prints the test or live state, version, server type and platform (each as name and
        // numeric value), the feature-button flags, and the bundle and market URLs, with "-" for
        // an empty URL.
        if (ns.Single<ClientData>.Instance.IsTestVersion()) {
            AddMessage("    * TEST VERSION");
        } else {
            AddMessage("    * LIVE VERSION");
        }

        AddMessage(string.Format("    * Version: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.GetClientVersion().ToString()));

        eGameServerType serverType = ns.Single<ClientData>.Instance.GameServerType;
        AddMessage(string.Format("    * Server: [FFA000]{0}({1})[-]", serverType.ToString(), (int)serverType));

        eObsanorPlatform obsanorPlatform = ns.Single<ClientData>.Instance.ObsanorPlatform;
        AddMessage(string.Format("    * Obsanor Platform: [FFA000]{0}({1})[-]", obsanorPlatform.ToString(), (int)obsanorPlatform));
        
        AddMessage(string.Format("    * LevelUpPackageButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowLevelUpPackageButton));
        AddMessage(string.Format("    * Use Coupon: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.UseCoupon));
        AddMessage(string.Format("    * ShopPackageButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowShopPackageButton));
        AddMessage(string.Format("    * HomePageButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowHomePageButton));
        AddMessage(string.Format("    * GameGuideButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowGameGuideButton));
        AddMessage(string.Format("    * GameServiceButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowGameServiceButton));
        AddMessage(string.Format("    * GameEventButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowGameEventButton));
        AddMessage(string.Format("    * LogoutButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowLogoutButton));
        AddMessage(string.Format("    * DeleteAccountButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowDeleteAccountButton));
        AddMessage(string.Format("    * LanguageTestButton: [FFA000]{0}[-]", ns.Single<ClientData>.Instance.ShowLanguageTestButton));

		string bundleURL = ns.Single<ClientData>.Instance.BundleURL;
		AddMessage(string.Format("    * Bundle URL: [FFA000]{0}[-]", (string.IsNullOrEmpty(bundleURL)) ? "-" : bundleURL));

		string marketURL = ns.Single<ClientData>.Instance.MarketURL;
		AddMessage(string.Format("    * Market URL: [FFA000]{0}[-]", (string.IsNullOrEmpty(marketURL)) ? "-" : marketURL));
    }
    //------------------------------------------------------------------------------
    void RunCommand(string[] cmdList)
    {
        if (cmdList == null || cmdList.Length < 1) {
            return;
        }

        // Only the command word is lowercased and arguments keep their case, so "MEM res" works
        // but "mem RES" falls back to the plain memory view. Words past the fourth are ignored.
        string key = cmdList[0].ToLower();
        string arg1 = (cmdList.Length >= 2) ? cmdList[1] : null;
        string arg2 = (cmdList.Length >= 3) ? cmdList[2] : null;
        string arg3 = (cmdList.Length >= 4) ? cmdList[3] : null;

        ConsoleCommandCallback callback = null;
        // An unknown command word finds no handler and produces no output beyond the echo.
        if (_cmdMap.TryGetValue(key, out callback) == true) {
            callback(arg1, arg2, arg3);
        }
    }
    //------------------------------------------------------------------------------
    void ProcessCommand()
    {
        // The input is read and cleared before any check, so even a blank line empties the field.
        string cmdLine = NGUIText.StripSymbols(_cmdLine.value);
        _cmdLine.value = string.Empty;
        _cmdLine.isSelected = false;

        if (string.IsNullOrEmpty(cmdLine) || StringUtil.IsBlank(cmdLine) == true) {
            return;
        }

        // Splitting on single spaces keeps empty entries. For example, "mem  res" with two spaces
        // gives an empty second word, so mem shows the plain memory view, and a leading space
        // makes the command word empty so nothing runs.
        string[] cmdList = cmdLine.Split(new char[] {' '});
        if (cmdList == null || cmdList.Length < 1) {
            return;
        }
        
        // The echo happens before dispatch, so the typed line appears even when no command
        // matches.
        AddCmdMessage(cmdLine);

        RunCommand(cmdList);
    }
    //------------------------------------------------------------------------------
    IEnumerator SendURL(string url)
    {
        // Sends a GET request and waits for it to finish; the response is never inspected, so a
        // failed request prints nothing in the console.
        if (string.IsNullOrEmpty(url)) {
            yield break;
        }

        WWW web = new WWW(url);
        yield return web;
    }
    //------------------------------------------------------------------------------
    void OnCommand_Help(string arg1, string arg2, string arg3)
    {
        ShowHelp();
    }
    //------------------------------------------------------------------------------
    void OnCommand_Test(string arg1, string arg2, string arg3)
    {
        AddMessage("test");
    }
    //------------------------------------------------------------------------------
    void OnCommand_Memory(string arg1, string arg2, string arg3)
    {
        // Only the exact lowercase argument res selects the resource view; any other argument, or
        // none, shows the general memory info.
        if (string.IsNullOrEmpty(arg1) == false && arg1 == "res") {
            ShowResourceMemory();
        } else {
            ShowMemoryInfo();
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_Language(string arg1, string arg2, string arg3)
    {
        // With no argument, or with open, the language selection UI opens, and a known code sets
        // the locale; codes are matched case-insensitively. The no-argument path returns early.
        // Every other path refreshes the language UI, including an unknown code that changes
        // nothing.
        if (string.IsNullOrEmpty(arg1)) {
            UIManager.Instance.OpenLanguageSelection();
            return;
        } else {
            string lowArg1 = arg1.ToLower();
            if (lowArg1 == "open") {
                UIManager.Instance.OpenLanguageSelection();
            } else if (lowArg1 == "eng") {
                ns.Single<GameLocale>.Instance.Locale = eGameLocale.English;
            } else if (lowArg1 == "kor") {
                ns.Single<GameLocale>.Instance.Locale = eGameLocale.Korean;
            } else if (lowArg1 == "jpn") {
                ns.Single<GameLocale>.Instance.Locale = eGameLocale.Japanese;
            } else if (lowArg1 == "chn") {
                ns.Single<GameLocale>.Instance.Locale = eGameLocale.Chinese;
            } else if (lowArg1 == "twn") {
                ns.Single<GameLocale>.Instance.Locale = eGameLocale.Taiwanese;
            }
        }

        UIManager.Instance.RefreshUI(eUI.Language);
    }
    //------------------------------------------------------------------------------
    void OnCommand_ClientInfo(string arg1, string arg2, string arg3)
    {
        ShowClientInfo();
    }
    //------------------------------------------------------------------------------
    void OnCommand_GetCash(string arg1, string arg2, string arg3)
    {
        int amount = 0;
        // The request is sent only for a positive amount; with no argument the amount stays 0 and
        // nothing is sent.
        if (string.IsNullOrEmpty(arg1) == false) {
            amount = StringUtil.ConvertToInt32(arg1);
        }
        if (amount > 0) {
            string chargeUrl = string.Format("{0}/BonusCharge/?name={1}&cash={2}",
                ns.Single<ClientData>.Instance.GameServerURL,
                ns.Single<GameInfo>.Instance.User.UserName,
                amount);
            StartCoroutine(SendURL(chargeUrl));
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_GetItem(string arg1, string arg2, string arg3)
    {
        int itemID = StringUtil.ConvertToInt32(arg1);
        int itemCnt = StringUtil.ConvertToInt32(arg2);
        if (itemID > 0) {
            // A missing or non-positive count defaults to 1, so "item 5001" requests one of item
            // 5001.
            if (itemCnt <= 0) {
                itemCnt = 1;
            }

            string itemUrl = string.Format("{0}/TAddItem/?name={1}&code={2}&value={3}",
                ns.Single<ClientData>.Instance.GameServerURL,
                ns.Single<GameInfo>.Instance.User.UserName,
                itemID,
                itemCnt);
            StartCoroutine(SendURL(itemUrl));
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_GetExp(string arg1, string arg2, string arg3)
    {
        int userID = StringUtil.ConvertToInt32(arg1);
        // A request is sent only when the first argument parses to a positive number; the two exp
        // values come from the second and third arguments.
        if (userID > 0) {
            int userExp = StringUtil.ConvertToInt32(arg2);
            int heroExp = StringUtil.ConvertToInt32(arg3);
            // Missing or non-positive exp values default to 1000 each. For example, "exp 1 500"
            // sends 500 user exp and 1000 hero exp.
            if (userExp <= 0) {
                userExp = 1000;
            }
            if (heroExp <= 0) {
                heroExp = 1000;
            }
            string itemUrl = string.Format("{0}/THeroExp/?name={1}&userexp={2}&heroexp={3}&code=0",
                ns.Single<ClientData>.Instance.GameServerURL,
                ns.Single<GameInfo>.Instance.User.UserName,
                userExp,
                heroExp);
            StartCoroutine(SendURL(itemUrl));
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_ItemList(string arg1, string arg2, string arg3)
    {
        AddMessage("-- resource memory");
        // Lists each inventory slot in order. A null slot prints its index as empty; any other
        // slot prints its index, id, amount and name.
        List<ItemSlot> itemData = ns.Single<GameInfo>.Instance.ItemInven.ItemList;
        if (itemData != null) {
            for(int i=0; i<itemData.Count; ++i) {
                ItemSlot _slot = itemData[i];
                if (_slot == null) {
                    AddMessage(string.Format("    * empty slot(slot index={0})", i));
                } else {
                    AddMessage(string.Format("    * idx=[FFA000]{0}[-], id=[FFA000]{1}[-], cnt=[FFA000]{2}[-], name=[FFA000]{3}[-]",
                                             _slot.ItemIndex,
                                             _slot.ItemID,
                                             _slot.Amount,
                                             _slot.ItemName));
                }
            }
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_PostPoint(string arg1, string arg2, string arg3)
    {
        if (string.IsNullOrEmpty(arg1) == false) {
            int rewardType = 0;
            // Word names are matched case-sensitively, with gold mapping to type 1 and stamina to
            // 3. Any other argument is read as a numeric type and used only if it is positive.
            if (arg1 == "gold") {
                rewardType = 1;
            } else if (arg1 == "stamina") {
                rewardType = 3;
            } else {
                int type = StringUtil.ConvertToInt32(arg1);
                if (type > 0){
                    rewardType = type;
                }
            }

            if (rewardType > 0) {
                int rewardValue = StringUtil.ConvertToInt32(arg2);
                // The value defaults to 1 when missing or non-positive, and the code field in this
                // request is 0.
                if (rewardValue <= 0) {
                    rewardValue = 1;
                }

                string postUrl = string.Format("{0}/TPost/?name={1}&type={2}&code=0&value={3}",
                    ns.Single<ClientData>.Instance.GameServerURL,
                    ns.Single<GameInfo>.Instance.User.UserName,
                    rewardType,
                    rewardValue);
                StartCoroutine(SendURL(postUrl));
            }
        }
    }
    //------------------------------------------------------------------------------
    void OnCommand_PostItem(string arg1, string arg2, string arg3)
    {
        if (string.IsNullOrEmpty(arg1)) {
            return;
        }

        int itemID = StringUtil.ConvertToInt32(arg1);
        if (itemID <= 0) {
            return;
        }

        // 아이템을 찾지 못하면 Post를 할 수 없다.
        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(itemID);
        if (itemInfo == null) {
            return;
        }

        // 클라이언트 아이템 타입 값과 서버는 다르다.
        int rewardType = (int)itemInfo.type;

        // The count defaults to 1 when missing or non-positive, and the item id itself goes into
        // the request's code field.
        int rewardValue = 1;
        if (string.IsNullOrEmpty(arg2) == false) {
            int itemCnt = StringUtil.ConvertToInt32(arg2);
            if (itemCnt > 0) {
                rewardValue = itemCnt;
            }
        }

        string postUrl = string.Format("{0}/TPost/?name={1}&type={2}&code={3}&value={4}",
            ns.Single<ClientData>.Instance.GameServerURL,
            ns.Single<GameInfo>.Instance.User.UserName,
            rewardType,
            itemID,
            rewardValue);
        StartCoroutine(SendURL(postUrl));
    }
    //------------------------------------------------------------------------------
    #region | OnClick_Button_Callback |


    //------------------------------------------------------------------------------
    public void OnInput_Command()
    {
        // Submitting from the input field and pressing the Run button both take this same path
        // through ProcessCommand.
        ProcessCommand();
    }
    //------------------------------------------------------------------------------
    public void OnClick_Close()
    {
        Close();
    }
    //------------------------------------------------------------------------------
    public void OnClick_Help()
    {
        ShowHelp();
    }
    //------------------------------------------------------------------------------
    public void OnClick_ResourceMemory()
    {
        ShowResourceMemory();
    }
    //------------------------------------------------------------------------------
    public void OnClick_Run()
    {
        ProcessCommand();
    }


    #endregion
}
