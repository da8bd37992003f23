/*
 * Three account-entry popups that send a player name or credentials to GameServer and change scene
 * when the server accepts. The guest popup checks a single player name and joins with the platform
 * account fields stored in GameInfo. The mobile popup hosts a join page and a login page, shows
 * one at a time, and gives each page a back-reference in its OnOpen. Each request runs as a
 * coroutine that starts GameServer's own coroutine and then polls a wait flag every frame until
 * the result callback clears it, while a busy flag blocks repeated clicks. A successful join loads
 * the Battle scene with tutorial data, and a successful login loads the Territory scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

//----------------------------------------------------------------------
public class CreateAccountUI_Guest : wUIPopup
{
    /// <summary>
    /// Inspector-assigned widgets; _sceneStepMessage must be assigned, since GetComponent is called
    /// on it directly in OnOpen and RequestJoin.
    /// </summary>
    public UIInput              _accountName;
    public UIInput              _recommUser;
    public UIButton             _accountNameConfirm;
    public UIButton             _recommUserConfirm;
    public GameObject           _sceneStepMessage;
    
    /// <summary>
    /// True while a join request is pending; confirm clicks are ignored meanwhile.
    /// </summary>
    private bool                _isBusy;

    //-------------------------------
    public CreateAccountUI_Guest() : base( eUI.CreateAccount ){}
    public override void OnOpen ( params object[] parameters )
    {
        base.OnOpen ();

        // Reset on every open, so a flag left from an earlier request does not block the button.
        _isBusy     = false;
        
        if( null != _accountName )
        {
            _accountName.value      = string.Empty;
            // Focus goes straight to the emptied name field.
            _accountName.isSelected = true;
        }

        UILabel step_message    = _sceneStepMessage.GetComponent<UILabel>();
        if( null != step_message ) //스텝 메세지는 숨겨줌.
            step_message.gameObject.SetActive( false );
    }
    //-------------------------------
    bool IsValidName ( ref string name, out string err )
    {
        // err stays empty on the blank-name path, so the caller shows no message for blank input.
        err = string.Empty;

        if( string.IsNullOrEmpty(name) )
            return false;

        // Length counts UTF-16 characters: "ab" passes, while "a" or a nine-character name fails
        // with the 2-to-8 message.
        if( 2 > name.Length || name.Length > 8 )
        {
            err = StringUtil.GetEmbedString("Account_NameLength", 2.ToString(), 8.ToString() );
            return false;
        }

        // The character-set rule lives in the GameLocale singleton.
        if( false == ns.Single<GameLocale>.Instance.IsValidCharacterSet_Name(name) )
        {
            err = StringUtil.GetEmbedString("Account_InvalidCharacter");
            return false;
        }

        // The ban-word check runs last, only on names that passed length and character checks.
        if( true == DbManager.Instance._data_banWord.ContainsBanWord( name ) )
        {
            err = StringUtil.GetEmbedString("Account_BanWord");
            return false;
        }

        return true;
    }
    //-------------------------------
    public void OnClick_ConfirmAccount()
    {
        // Ignored while a request runs or when the name input is not assigned.
        if( null == _accountName || _isBusy )
            return;

        string err_msg;
        string name = _accountName.value;
        // name goes by ref, but IsValidName does not change it, so the raw input is what gets
        // sent.
        if( false == IsValidName( ref name, out err_msg ) )
        {
            if ( false == string.IsNullOrEmpty(err_msg) )
                UIManager.Instance.ErrorMessage( err_msg );

            return;
        }

        // RequestJoin sets _isBusy on its first step, which StartCoroutine runs at once, so a
        // second click in the same frame is already rejected.
        StartCoroutine( RequestJoin( name ) );
    }
    //-------------------------------
    public void OnClick_ConfirmRecommUser()
    {
    }
    //-------------------------------
    IEnumerator RequestJoin ( string name )
    {
        // A blank name ends the coroutine without touching the busy flag.
        if( _isBusy || string.IsNullOrEmpty(name) )
            yield break;

        _isBusy     = true;

        bool wait           = true;
        bool joinSuccess    = false;
        string errorMessage = null;

        // 입력 불가능하게 해줌
        if( null != _accountName )
        {
            // Input is locked for the whole request and unlocked once the result arrives, whatever
            // it is.
            _accountName.isSelected = false;
            _accountName.enabled    = false;
        }
        
        // Every identity field comes from GameInfo's zalvanorInfo, so it must be set before
        // joining; the step callback turns each eCertStep into a numbered progress message.
        StartCoroutine( GameServer.Instance.TryJoin( name, ns.Single<GameInfo>.Instance.User.zalvanorInfo.userID, ns.Single<GameInfo>.Instance.User.zalvanorInfo.zalvanorBindType, ns.Single<GameInfo>.Instance.User.zalvanorInfo.fbID, ns.Single<GameInfo>.Instance.User.zalvanorInfo, new GameCallback_CertificationStep( (eCertStep step) => {
            
            Debug.Log(string.Format("===== step: {0} =====", (int) step));

            UILabel step_message    = _sceneStepMessage.GetComponent<UILabel>();
            if( null != step_message )
            {
                step_message.gameObject.SetActive( true );
                // The step is inserted as its integer value, so a step with value 3 puts 3 into
                // the message.
                step_message.text   = StringUtil.GetEmbedString("Server_TryLoginStep", ( (int) step ).ToString() );
            }

        } ), new GameCallback_Result( ( bool success, string err ) => {
            // Failure keeps the server's text; a null or empty text is replaced by
            // Account_JoinFail below.
            if( !success )
                errorMessage    = err;

            joinSuccess = success;
            // wait is cleared last, so the loop below sees joinSuccess and errorMessage already
            // set.
            wait        = false;

        } ) ) );
        
        // Polls once per frame; the loop ends only when the result callback runs, and until then
        // _isBusy stays set.
        while( wait )
            yield return null;

        if( null != _accountName )
        {
            _accountName.isSelected = true;
            _accountName.enabled    = true;
        }

        if( joinSuccess )
        {
            SD_TutorialStart tutorial_start_data    = new SD_TutorialStart();
            // Success leaves this popup by loading the Battle scene with a new tutorial start
            // payload.
            ns.Single<SceneManager>.Instance.ChangeScene( eScene.Battle, tutorial_start_data );
        }
        else
        {
            if ( true == string.IsNullOrEmpty(errorMessage) )
                errorMessage    = StringUtil.GetEmbedString("Account_JoinFail");
            
            // The step label is hidden again so the failed request's progress text does not
            // linger.
            UILabel step_message    = _sceneStepMessage.GetComponent<UILabel>();
            if( null != step_message )
                step_message.gameObject.SetActive( false );

            UIManager.Instance.OpenMessageBox1( StringUtil.GetEmbedString("Error"), errorMessage );
        }

        // Cleared on both outcomes; on success the scene change has already been requested.
        _isBusy     = false;
    }
    //-------------------------------
    IEnumerator StartInit()
    {
        // Opens the prologue popup and waits one frame plus its animation time; the result is used
        // directly, so the opened popup must be a TutorialPrologue.
        TutorialPrologue tut_prologue   = UIManager.Instance.OpenPopup( eUI.TutorialPrologue, false ) as TutorialPrologue;
        float ani_time  = tut_prologue.GetAniTime();

        yield return null;
        yield return new WaitForSeconds(ani_time);
    }
}

//----------------------------------------------------------------------
public class CreateAccountUI_Mobile : wUIPopup
{
    /// <summary>
    /// The two pages of this popup; each is optional and is handed this parent on open so its
    /// buttons can switch pages.
    /// </summary>
    public CreateAccountUI_Mobile_Join        _joinPage;
    public CreateAccountUI_Mobile_Login       _loginPage;

    //-------------------------------
    public CreateAccountUI_Mobile() : base( eUI.CreateAccount ){}
    public override void OnOpen ( params object[] parameters )
    {
        base.OnOpen ();

        if( null != _loginPage )
            _loginPage.SetParent(this);
        
        if( null != _joinPage )
            _joinPage.SetParent(this);

        // Every open starts on the join page.
        GotoJoin();
    }
    //-------------------------------
    public void GotoJoin()
    {
        // Hide first, then show, so only one page is visible when the call returns.
        if( null != _loginPage )
            _loginPage.SetVisible(false);

        if( null != _joinPage )
            _joinPage.SetVisible(true);
    }
    //-------------------------------
    public void GotoLogin()
    {
        if( null != _joinPage )
            _joinPage.SetVisible(false);

        if( null != _loginPage )
            _loginPage.SetVisible(true);
    }
}
/// <summary>
/// Join page: clears its fields on show, checks four fields in a fixed order and sends ID,
/// password, email and player name in one join request.
/// </summary>
public class CreateAccountUI_Mobile_Join : wUIElement
{
    public UIInput              _joinID;
    public UIInput              _joinPassword;
    public UIInput              _joinEmail;
    public UIInput              _joinPlayerName;
    public UIInput              _joinRecommendPlayerName;

    /// <summary>
    /// Set by CreateAccountUI_Mobile.OnOpen; while null, OnClick_GotoLogin does nothing.
    /// </summary>
    CreateAccountUI_Mobile      _parent            = null;
    bool                        _busy              = false;

	//-------------------------------
	public void SetParent ( CreateAccountUI_Mobile parent )
	{
		_parent = parent;
	}
    //-------------------------------
    public override void OnInitialize()
    {
        base.OnInitialize();
    }
    //-------------------------------
    public override void OnShow()
    {
        base.OnShow();

        // Showing the page clears the busy flag and every field, so switching pages discards typed
        // input.
        _busy           = false;

        if( null != _joinID )
        {
            _joinID.value       = string.Empty;
            _joinID.isSelected  = false;
        }

        if( null != _joinPassword )
        {
            _joinPassword.value         = string.Empty;
            _joinPassword.isSelected    = false;
        }

        if( null != _joinEmail )
        {
            _joinEmail.value        = string.Empty;
            _joinEmail.isSelected   = false;
        }

        if( null != _joinPlayerName )
        {
            _joinPlayerName.value       = string.Empty;
            _joinPlayerName.isSelected  = false;
        }

        if( null != _joinRecommendPlayerName )
        {
            _joinRecommendPlayerName.value      = string.Empty;
            _joinRecommendPlayerName.isSelected = false;
        }
    }
    //-------------------------------
    public override void OnHide()
    {
        base.OnHide();

        StopCoroutine( "RequestJoin" );
    }
    //-------------------------------
    bool IsValidID ( ref string id, out string err )
    {
        err = string.Empty;

        // Unlike the player-name check, a blank value here yields a prompt message.
        if( string.IsNullOrEmpty(id) )
        {
            err = StringUtil.GetEmbedString("Account_InputID");
            return false;
        }

        return true;
    }
    //-------------------------------
    bool IsValidPassword ( ref string pw, out string err )
    {
        err = string.Empty;

        if( string.IsNullOrEmpty(pw) )
        {
            err = StringUtil.GetEmbedString("Account_InputPassword");
            return false;
        }

        return true;
    }
    //-------------------------------
    bool IsValidEmail ( ref string mail, out string err )
    {
        err = string.Empty;

        if( string.IsNullOrEmpty(mail) )
        {
            err = StringUtil.GetEmbedString("Account_InputEmail");
            return false;
        }

        return true;
    }
    //-------------------------------
    bool IsValidPlayerName ( ref string name, out string err )
    {
        err = string.Empty;

        // A blank name fails with no message, so OnClick_Join shows nothing for it.
        if( string.IsNullOrEmpty(name) )
            return false;

        if( 2 > name.Length || name.Length > 8 )
        {
            err = StringUtil.GetEmbedString("Account_NameLength", 2.ToString(), 8.ToString() );
            return false;
        }

        if( false == ns.Single<GameLocale>.Instance.IsValidCharacterSet_Name(name) )
        {
            err = StringUtil.GetEmbedString("Account_InvalidCharacter");
            return false;
        }

        if( true == DbManager.Instance._data_banWord.ContainsBanWord( name ) )
        {
            err = StringUtil.GetEmbedString("Account_BanWord");
            return false;
        }

        return true;
    }
    //-------------------------------
    public void OnClick_GotoLogin()
    {
        if( null != _parent )
            _parent.GotoLogin();
    }
    //-------------------------------
    public void OnClick_Join()
    {
        if( _busy )
            return;

        // The recommend field is not required here and its value is not sent.
        if( null == _joinID || null == _joinPassword || null == _joinEmail || null == _joinPlayerName )
            return;

		// Once valid is false the later checks are skipped, so err_msg keeps the first failure's
		// text; for example, a blank ID and a blank email show only the ID prompt.
		bool valid			= true;
        string err_msg      = null;
        string id           = _joinID.value;
        string pw           = _joinPassword.value;
        string name         = _joinPlayerName.value;
        string email        = _joinEmail.value;

        // 아이디 체크
        if( valid && false == IsValidID( ref id, out err_msg ) )
			valid = false;

        // 비밀번호 체크
		if( valid && false == IsValidPassword( ref pw, out err_msg ) )
			valid = false;

        // 별명 체크
        if( valid && false == IsValidPlayerName( ref name, out err_msg ) )
			valid = false;

        // 이메일 체크
        if( valid && false == IsValidEmail( ref email, out err_msg ) )
			valid = false;

        if( false == valid )
        {
		    if ( false == string.IsNullOrEmpty(err_msg) )
			    UIManager.Instance.ErrorMessage( err_msg );

            return;
        }

        // Values go out as typed; passing them by ref did not change them.
        StartCoroutine( RequestJoin( name, id, pw, email ) );
    }
    //-------------------------------
    IEnumerator RequestJoin ( string name, string id, string pw, string email )
    {
        // Busy is set on the coroutine's first step, which StartCoroutine runs immediately.
        if( _busy || string.IsNullOrEmpty(name) )
            yield break;

        _busy               = true;

        bool wait           = true;
        bool joinSuccess    = false;
        string errorMessage = null;
        
		// ID, password and email come from the form; only the account info object still comes from
		// GameInfo.
		StartCoroutine( GameServer.Instance.TryJoin( name, id, pw, email, ns.Single<GameInfo>.Instance.User.zalvanorInfo, new GameCallback_CertificationStep( (eCertStep step) => {
			
			Debug.Log(string.Format("===== step: {0} =====", (int) step));
            // 여기서는 표시할 텍스트가 없어서 컷

        } ), new GameCallback_Result( ( bool success, string err ) => {
            if( !success )
            {
                errorMessage    = err;
            }

            joinSuccess = success;
            wait        = false;

        } ) ) );

        // Waits each frame until the result callback clears wait.
        while( wait )
            yield return null;

        // Same outcome handling as the guest popup, but without a step label to reset.
        if( joinSuccess )
        {
            SD_TutorialStart tutorial_start_data    = new SD_TutorialStart();
            ns.Single<SceneManager>.Instance.ChangeScene( eScene.Battle, tutorial_start_data );
        }
        else
        {
            if ( true == string.IsNullOrEmpty(errorMessage) )
                errorMessage    = StringUtil.GetEmbedString("Account_JoinFail");
            
            UIManager.Instance.OpenMessageBox1( StringUtil.GetEmbedString("Error"), errorMessage );
        }

        // Cleared on either outcome, after the scene change or the message box.
        _busy               = false;
    }
}
/// <summary>
/// Login page: sends ID and password, and for three server error codes it resets local data and
/// reopens the account popup.
/// </summary>
public class CreateAccountUI_Mobile_Login : wUIElement
{
    public UIInput              _loginID;
    public UIInput              _loginPassword;

    /// <summary>
    /// Set by the parent's OnOpen; used to jump to the join page.
    /// </summary>
    CreateAccountUI_Mobile      _parent             = null;
    bool                        _busy               = false;

	//-------------------------------
	public void SetParent ( CreateAccountUI_Mobile parent )
	{
		_parent = parent;
	}
    //-------------------------------
    public override void OnInitialize()
    {
        base.OnInitialize();
    }
    //-------------------------------
    public override void OnShow()
    {
        base.OnShow();

        // Each time the page is shown, busy and both fields are cleared.
        _busy           = false;

        if( null != _loginID )
        {
            _loginID.value       = string.Empty;
            _loginID.isSelected  = false;
        }

        if( null != _loginPassword )
        {
            _loginPassword.value         = string.Empty;
            _loginPassword.isSelected    = false;
        }
    }
    //-------------------------------
    public override void OnHide()
    {
        base.OnHide();

        StopCoroutine( "TryLogin" );
    }
    //-------------------------------
    bool IsValidID ( ref string id, out string err )
    {
        err = string.Empty;

        if( string.IsNullOrEmpty(id) )
        {
            err = StringUtil.GetEmbedString("Account_InputID");
            return false;
        }

        return true;
    }
    //-------------------------------
    bool IsValidPassword ( ref string pw, out string err )
    {
        err = string.Empty;

        if( string.IsNullOrEmpty(pw) )
        {
            err = StringUtil.GetEmbedString("Account_InputPassword");
            return false;
        }

        return true;
    }
    //-------------------------------
    public void OnClick_GotoJoin()
    {
        if( null != _parent )
            _parent.GotoJoin();
    }
    //-------------------------------
    public void OnClick_Login()
    {
        if( _busy )
            return;

        if( null == _loginID || null == _loginPassword )
            return;

        // Blank fields are not reported; TryLogin ends at once when either one is empty.
        StartCoroutine( TryLogin( _loginID.value, _loginPassword.value ) );
    }
    //-------------------------------
    public IEnumerator TryLogin( string id, string pw )
    {
        // A blank ID or password ends the coroutine with no message and without setting busy.
        if( _busy || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pw) )
            yield break;

        _busy               = true;

        bool wait           = true;
        bool successLogin   = false;
        string errorMessage = null;

        // The result callback handles the special errors itself; the coroutine afterwards acts
        // only on success or on a set errorMessage.
        StartCoroutine( GameServer.Instance.TryLogin( id, pw, ns.Single<GameInfo>.Instance.User.zalvanorInfo, new GameCallback_CertificationStep( ( eCertStep step ) => {

            Debug.Log(string.Format("===== step: {0} =====", (int) step));
            // 여기서는 표시할 텍스트가 없어서 컷

        } ), new GameCallback_Result( ( success, err ) => {

            if( !success )
            {
                // Blank error text falls back to Server_LoginFail; any code not listed below is
                // shown as its raw text.
                if( !string.IsNullOrEmpty(err) )
                {
                    // Errors arrive as enum names, so they are compared as strings with eResType
                    // ToString values.
                    if( err.Equals( eResType.ERROR_NEW_CREATE.ToString() ) || err.Equals( eResType.ERROR_AUTO_TOKEN_NOT_MATCH.ToString() ) || err.Equals( eResType.ERROR_IDPASS_WRONG.ToString()) )
                    {
				        // For these three codes the local DB and in-memory game info are reset
				        // before the account popup is opened again.
				        ns.Single<LocalDB>.Instance.Cleanup();
				        ns.Single<GameInfo>.Instance.Reset();

                        UIManager.Instance.OpenPopup( eUI.CreateAccount, false );

                        // ERROR_NEW_CREATE switches to the join page; the other two show an
                        // invalid ID or password box.
                        if( err.Equals( eResType.ERROR_NEW_CREATE.ToString() ) )
                        {
                            if( null != _parent )
                                _parent.GotoJoin();
                        }
                        else
                        {
                            UIManager.Instance.OpenMessageBox1( StringUtil.GetEmbedString("Ok"), StringUtil.GetEmbedString("Account_InvalidIDPassword"));
                        }
                    }
                    else
                        errorMessage    = err;
                }
                else
                    errorMessage    = StringUtil.GetEmbedString("Server_LoginFail");
            }

            successLogin    = success;

            // Busy is cleared inside the callback, before the coroutine resumes, whereas the join
            // page clears it at the end.
            _busy           = false;
            wait            = false;

        } ) ) );

        while( wait )
            yield return null;

        if( successLogin )
        {
            ns.Single<SceneManager>.Instance.ChangeScene( eScene.Territory, new SD_GameStart() );
        }
        else
        {
            // errorMessage stays null for the three handled codes, so no second box opens on top
            // of their own handling.
            if ( false == string.IsNullOrEmpty(errorMessage) )
                UIManager.Instance.OpenMessageBox1( StringUtil.GetEmbedString("Error"), errorMessage );
        }
    }
}
