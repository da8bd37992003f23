/*
 * Handles a click on a chat label. It reads the link under the last touch position as the target
 * game ID. Clicks on the player's own ID, or on an ID in the local block list, get an explanatory
 * message box. Any other ID triggers a request for that user's details and, on success, opens the
 * chat user-info dialog with the response. Failed requests and responses of another type are
 * ignored without a message.
 */
using UnityEngine;


using eNetData;
using eNetData.Common;

public class ChatUI_OnClick_UserName : MonoBehaviour
{
    public GameObject _popUserInfo; // UIManager.Instance.OpenChatUIUserInfo( targetID, res ); 으로 대체

    /// <summary>
    /// Returns quietly when there is no UILabel, when no link was hit, or when the player's own
    /// GameID is empty.
    /// </summary>
    private void OnClick()
    {
		UILabel uILabel = GetComponent<UILabel>();
		if (uILabel == null) {
            return;            
        }

        string targetID = uILabel.GetUrlAtPosition( UICamera.lastWorldPosition );
        string loginid = ns.Single<GameInfo>.Instance.User.GameID;

        if (string.IsNullOrEmpty(targetID) || string.IsNullOrEmpty(loginid)) {
            return;
        }
        if( targetID == loginid ){
            UIManager.Instance.OpenMessageBox1( StringUtil.GetString( "Ok" ),  StringUtil.GetString( "User_CannotRequestMyInfo" ), null );
            return; 
        }

        if (ChatUI_UserInfo.hasBlockedUser_ByMe(targetID)) {
            UIManager.Instance.OpenMessageBox1( StringUtil.GetString( "Ok" ),  StringUtil.GetString( "Chat_BlockUser" ), null );
            return; 
        }
        
        GameServer.Instance.Request.request_ChatUserInfo( targetID, ( data, state )=>
        {
            if( state == eResType.ERROR_SUCCESS ) {
                RES_TARGET_DETAIL_INFO res = data as RES_TARGET_DETAIL_INFO;
                if( res != null ) {
                    UIManager.Instance.OpenChatUIUserInfo( targetID, res ); 
                }                    
            }
        }); 
    }                
} 
