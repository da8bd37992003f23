/*
 * Shows another player's profile from a detail response and offers block, unblock and
 * friend-invite buttons. SetChatInfo must be called after opening, because every button handler
 * reads the target ID and response it stores. The block list exists only on the device. Static
 * helpers keep it in PlayerPrefs as one string: a Base64 header of length bytes, a pipe, then all
 * IDs joined together. Each lookup re-reads and re-parses that string, and each block or unblock
 * rewrites it whole and saves PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

using eNetData;
using eNetData.Common;

public class ChatUI_UserInfo : wUIDialog
{
    private const string KeyForBlockArray = "CHAT_BLOCK_USER_LIST";

    /// <summary>
    /// When set, the button that clears the whole block list is shown.
    /// </summary>
    public bool isDebug;

    public UISprite _heroPortrait;
    public UISprite _gradeImage;
    public UILabel userName;
    public UILabel userExp;
    public UILabel userGrade;
    public UILabel userLevel;

    public UIButton btDeleteAllBlockedUserList;
    public UIButton btBlock;
    public UIButton btUnBlock;
    public UIButton btReqFriendInvite;
    public UISprite sprBlock;
    public UISprite sprUnBlock;
    public UISprite sprReqFriendInvite;

    /// <summary>
    /// The block list keeps at most this many IDs; SetBlock drops the oldest entries from the front
    /// beyond it.
    /// </summary>
    private const int MaxBlockCount = 999;
    /// <summary>
    /// Shared cursor into the length header. InitializeIndex sets it to 1 so that it skips the type
    /// byte, and it is reset before each encode or decode.
    /// </summary>
    private static int idx;
    private string _GameID;
    public List<UserDetailInfoHeroItem> _deckHeroItem;
    private RES_TARGET_DETAIL_INFO _userInfo;
    /// <summary>
    /// True while a friend-invite request is pending, so a second request is refused with the Busy
    /// message.
    /// </summary>
    private bool _busy;

    /// <summary>
    /// The debug button's visibility is set before the null check, so it applies even when userInfo
    /// is null; in that case nothing else changes. The portrait comes from the hero table through
    /// MasterIdx. When the shown name equals the player's own UserName, the block, unblock and
    /// invite buttons are disabled and their sprites dimmed to half alpha.
    /// </summary>
    public void SetChatInfo( string strGameID_, RES_TARGET_DETAIL_INFO userInfo ) {      
        if ( isDebug ) {
            if(btDeleteAllBlockedUserList != null)
                btDeleteAllBlockedUserList.gameObject.SetActive(true);
        }
        else {
            if(btDeleteAllBlockedUserList != null)
                btDeleteAllBlockedUserList.gameObject.SetActive(false);
        }
        
        if (userInfo == null) {
            NSDebug.DebugLogError("RES_TARGET_DETAIL_INFO userInfo == null");
            return;
        }

        _userInfo = userInfo;
        _GameID = strGameID_;

        var data = DbManager.Instance._data_hero.GetHeroInfo(userInfo.MasterIdx);
        if(data != null)
            UIUtils.SetHeroFace(_heroPortrait, data.image_face1 );

        if( userName != null)
            userName.text = userInfo.Name;
        if( userLevel != null)
            userLevel.text = "Lv " + userInfo.Level;
        
        if (userInfo.Level == 0) {
            userInfo.Level = 1;
        }

        RefreshBlockButton();

        if( ns.Single<GameInfo>.Instance.User.UserName.Equals( _userInfo.Name ) )
        {
            if (btBlock != null)
				btBlock.enabled = false;
			if (btUnBlock != null)
				btUnBlock.enabled = false;
			if (btReqFriendInvite != null)
				btReqFriendInvite.enabled = false;

			if (sprBlock != null)
				sprBlock.alpha = 0.5f;
			if (sprUnBlock != null)
				sprUnBlock.alpha = 0.5f;
			if (sprReqFriendInvite != null)
				sprReqFriendInvite.alpha = 0.5f;
        }

    }

    /// <summary>
    /// Shows exactly one of the block and unblock buttons, according to whether the target ID is in
    /// the stored list.
    /// </summary>
    private void RefreshBlockButton()
    {
        if (string.IsNullOrEmpty(_GameID)) {
            NSDebug.DebugLogError("_GameID == null or empty");
            return;
        }
        if (GetBlockedUserList().Contains(_GameID)) {
            if (btBlock != null) btBlock.gameObject.SetActive(false);
            if (btUnBlock != null) btUnBlock.gameObject.SetActive(true);
        }
        else {
            if (btBlock != null) btBlock.gameObject.SetActive(true);
            if (btUnBlock != null) btUnBlock.gameObject.SetActive(false);
        }
    }

    public void CloseUI()
    {
        UIManager.Instance.ClosePopup( this );
    }
    

    #region Unity Life Cycle
    
    public ChatUI_UserInfo() : base( eUI.ChatUserInfo ) { }    
    
    /// <summary>
    /// As in ChatUI, only the battle scene moves the dialog to the GUI_BattleShow layer.
    /// </summary>
    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        SetLayer();
    }
    
    public void SetLayer()
    {
        eScene currentScene = ns.Single<SceneManager>.Instance.CurrSceneType;
        
        switch (currentScene)
        {
            case eScene.Battle:
                ChangeLayersRecursively(transform, "GUI_BattleShow");
                break;
        }
    }
    
    private void ChangeLayersRecursively(Transform t, string name)
    {
        t.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in t)
        {
            child.gameObject.layer = LayerMask.NameToLayer(name);
            ChangeLayersRecursively(child, name);
        }
    }

    #endregion

    #region Button Events

    /// <summary>
    /// Blocks only when the ID is not yet listed; otherwise it reports that the user is already
    /// blocked. The buttons are refreshed from PlayerPrefs afterward either way.
    /// </summary>
    public void OnClick_Block()
    {
        if (string.IsNullOrEmpty(_GameID))
        {
            NSDebug.DebugLogError("string _GameID = null");
            return;
        }
        
        if (!GetBlockedUserList().Contains(_GameID))
        {
            SetBlock( _GameID );            
        }
        else
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Chat_AlreadyBlockUser"), _GameID, null);
        }

        RefreshBlockButton();
    }

    /// <summary>
    /// Unblocks only when the ID is listed; otherwise it reports that the user is already
    /// unblocked. The buttons are then refreshed.
    /// </summary>
    public void OnClick_UnBlock()
    {
        if (string.IsNullOrEmpty(_GameID)) {
            NSDebug.DebugLogError("string _GameID = null");
            return;
        }
        
        if (GetBlockedUserList().Contains(_GameID)) {
            UnBlock( _GameID );            
        }
        else {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Chat_AlreadyUnblockUser"), _GameID, null);
        }

        RefreshBlockButton();
    }

    public void OnClick_ReqFriendInvite()
    {
        if( _userInfo == null )
        {
            NSDebug.DebugLogError("_userInfo == null");
            return;
        }
        if (_busy)
        {
            UIManager.Instance.ErrorMessage( StringUtil.GetString( "Busy" ) );
            return;
        }

        if( ns.Single<GameInfo>.Instance.User.UserName.Equals( _userInfo.Name ) )
        {
            UIManager.Instance.ErrorMessage( StringUtil.GetString( "Friend_Invite_CannotInviteMe" ) );
            return;
        }
        
        _busy = true;
        GameServer.Instance.Request.request_FriendInvite_byName( _userInfo.Name, ( data, state ) =>
        {
            // -1 stands for a failed request or an unexpected response type, and it falls through
            // to the generic Friend_Invite_Fail message.
            int resCode = -1;
            if( state == eResType.ERROR_SUCCESS )
            {
                RES_FRIEND_INVITE o = data as RES_FRIEND_INVITE;
                if( o != null )
                { 
                    resCode = o.ResCode;
                }
            }

            FriendInviteResult( resCode );
            _busy = false;
        });
    }

    /// <summary>
    /// Maps the server result code to a localized text shown in an OK box. 100 is success, 0 is no
    /// such user, 1 to 3 are specific failures, and any other value gives the generic failure.
    /// </summary>
    private void FriendInviteResult( int resCode )
    {
        string result = null;

        switch( resCode )
        {
        case 100 :
            result = StringUtil.GetString( "Friend_Invite_Success" );
            break;
                
        case 0 :
            result = StringUtil.GetString( "Friend_NoUser" );
            break;
                
        case 1 :
            result = StringUtil.GetString( "Friend_Invite_Fail_NoMore" );
            break;
                
        case 2 :
            result = StringUtil.GetString( "Friend_Invite_Fail_OtherUserFull" );
            break;
                
        case 3 :
            result = StringUtil.GetString( "Friend_Invite_Fail_AlreadyInvite" );
            break;

        default :
            result = StringUtil.GetString( "Friend_Invite_Fail" );
            break;
        }

        if( !string.IsNullOrEmpty( result ) )
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), result, null);        
    }

    public void OnClick_ViewDetailUserInfo()
    {
        UIManager.Instance.OpenUserDetailInfoArenaUI( _userInfo );       
    }

    #endregion

    #region PlayerPrefs Get/Set

    // PlayerPrefs 문자열 배열 읽기쓰기 참조 
    // http://wiki.unity3d.com/index.php?title=PlayerPrefsX
    
    private enum ArrayType { String = 0 }

    private static void InitializeIndex()
    { 
        idx = 1;
    } 
    
    public static bool hasBlockedUser_ByMe(string gameID_)
    {
        List<string> list = GetBlockedUserList();
        if (list != null)
            return list.Contains(gameID_);
        return false;
    }

    /// <summary>
    /// Reads the list, appends the ID and trims the front so only the newest 999 remain; for
    /// example, 1000 entries lose index 0. It then writes the list, saves PlayerPrefs and shows a
    /// success message. An ID that is already listed returns without a message.
    /// </summary>
    public static void SetBlock( string gameID_ )
    {
        if (GetBlockedUserList() == null) {
            return;
        }

        if (GetBlockedUserList().Contains(gameID_)) {
            return;
        }
        
        List<string> blockListBuffer = GetBlockedUserList();
        blockListBuffer.Add( gameID_ );
        
        if (blockListBuffer.Count > MaxBlockCount) {
            int cutNum = blockListBuffer.Count - MaxBlockCount;            
            blockListBuffer.RemoveRange( 0, cutNum);
        }
        
        string[] arr = blockListBuffer.ToArray();       
        SetStringArray(KeyForBlockArray, arr);

        PlayerPrefs.Save();
        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Chat_BlockUserSuccess"), gameID_, null);
    }

    /// <summary>
    /// Removes the first matching ID, writes and saves the list, then shows a success message. An
    /// ID that is not listed returns without a message.
    /// </summary>
    public static void UnBlock( string gameID_ )
    {
        if (GetBlockedUserList() == null) {
            return;
        }

        if (!GetBlockedUserList().Contains(gameID_)) {
            return;
        }

        List<string> blockListBuffer = GetBlockedUserList();
        foreach (string item in blockListBuffer)
        {
            if (item.Equals(gameID_))
            {
                // The loop stops right after Remove, because changing a List while it is being
                // enumerated makes the next step throw.
                if( blockListBuffer.Remove(item) ) {
                    break;
                }
            }
        }
        
        string[] arr = blockListBuffer.ToArray();
        SetStringArray(KeyForBlockArray, arr);

        PlayerPrefs.Save();
        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Chat_UnblockUserSuccess"), gameID_, null);
    }

    /// <summary>
    /// Returns a new list built from PlayerPrefs on every call. Changes to it are not kept until
    /// the list is written back with SetStringArray.
    /// </summary>
    public static List<string> GetBlockedUserList() {
        
        string[] array = GetStringArray(KeyForBlockArray);
        List<string> blockListBuffer = new List<string>(array);
        return blockListBuffer;
    }

    public void Onclick_DeleteAll_BlockedUserList() 
    {
        DeleteAll_BlockedUserList();
    }
    
    /// <summary>
    /// Writes an empty array instead of deleting the key, so the stored value becomes the header
    /// for zero elements.
    /// </summary>
    public static void DeleteAll_BlockedUserList() 
    {
        SetStringArray(KeyForBlockArray, new string[0]);
        PlayerPrefs.Save();
    }

    //A single array can store up to 255 values
    public static bool SetStringArray(string key, string[] stringArray) {
        // Byte 0 holds the array type, and each later byte holds one element's length, which
        // limits each ID to 255 characters. A null or longer element returns false before anything
        // is stored. Example: ab and xyz give lengths 0, 2, 3.
        byte[] lengths = new byte[stringArray.Length + 1];
        lengths[0] = System.Convert.ToByte(ArrayType.String);

        InitializeIndex();

        for (int i = 0; i < stringArray.Length; ++i) {
            string element = stringArray[i];
            if (element == null) {
                return false;
            }
            if (element.Length > 255) {
                return false;
            }

            lengths[idx++] = System.Convert.ToByte(element.Length);
        }
        try {
            // The elements are joined without separators; only the header lengths split them back
            // apart. Any exception from PlayerPrefs turns into false.
            PlayerPrefs.SetString(key, System.Convert.ToBase64String(lengths) + "|" + string.Join(string.Empty, stringArray));
        }
        catch {
            return false;
        }
        return true;
    }
    

    /// <summary>
    /// Returns an empty array when the key is missing, the header is too short, the type byte
    /// differs, or a length runs past the end of the text.
    /// </summary>
    public static string[] GetStringArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string stringToSplit = PlayerPrefs.GetString(key);
            int pipidx = stringToSplit.IndexOf("|"[0]);
            // Even an empty array encodes its one type byte as four Base64 characters, so a
            // shorter header counts as corrupt.
            if (pipidx < 4) { //Array must be at least 4 characters as thats the minimum for 1 element and a divider.
                Debug.LogError("Corrupt preference file for " + key);
                return new string[0];
            }
            // A header that is not valid Base64 makes FromBase64String throw a FormatException,
            // which this method does not catch.
            byte[] lengths = System.Convert.FromBase64String(stringToSplit.Substring(0, pipidx));
            //Check first byte.
            if (lengths[0] != (byte)ArrayType.String) {
                Debug.LogError(key + " is not a string array");
                return new string[0];
            }
            InitializeIndex();
            int arraylen = lengths.Length - 1; //-1 due to the ArrayType byte at the beginning.
            string[] s = new string[arraylen];

            // Walks the text after the pipe, taking each element's length from the header in
            // order. Example: lengths 0, 2, 3 with abxyz yield ab, then xyz.
            int initialpipidx = pipidx + 1;
            for (int i = 0; i < arraylen; ++i) {
                int curlen = (int)lengths[idx++];
                if (initialpipidx + curlen > stringToSplit.Length) {
                    Debug.LogError("Corrupt preference file for " + key);
                    return new string[0];
                }
                s[i] = stringToSplit.Substring(initialpipidx, curlen);
                initialpipidx += curlen;
            }
            return s;
        }
        return new string[0];
    }

	#endregion
}
