/*
 * Holds client-wide settings as a singleton. On creation it fills every field with built-in
 * defaults, picks the CDN base and game server address, and reads the client version from a
 * bundled text resource. A startup JSON node can then override single fields through
 * SetStartupData: each key that is present replaces its field, and each key that is absent leaves
 * the earlier value. The CDN base feeds the version, version table, config and bundle URLs, and
 * the two static URL settings, when non-empty, replace the built-in CDN and game server addresses.
 */
using UnityEngine;
using SimpleJSON;
using System;
using ns;

public class ClientData : ISingleton
{
	/// <summary>
	/// The instance comes from Single&lt;ClientData&gt;; this class keeps no instance field of its
	/// own.
	/// </summary>
	public static ClientData Instance { get { return Single<ClientData>.Instance; } }

	/// <summary>
	/// The CDN address (version table, client config, bundles) set by the start; empty keeps the service CDN.
	/// </summary>
	public static string CdnUrlSetting = string.Empty;

	/// <summary>
	/// The game server address set by the start; empty keeps the address of the server type.
	/// </summary>
	public static string GameServerUrlSetting = string.Empty;

	/// <summary>
	/// Chosen once in SetDefault, and every CDN-derived URL appends a path to it, so changing
	/// CdnUrlSetting after OnCreate no longer affects it.
	/// </summary>
	string _cdnUrl = string.Empty;
	
	/// <summary>
	/// Stays 1.0.0 when the Version text resource is missing or empty; otherwise LoadClientVersion
	/// replaces it.
	/// </summary>
	System.Version _clientVersion = new System.Version( "1.0.0" );

	eGameServerType _gameServerType = eGameServerType.NONE;

	/// <summary>
	/// Recomputed only when the server type is set, in SetDefault or in SetStartupData; it is empty
	/// when the type has no address and no GameServerUrlSetting is given.
	/// </summary>
	string _gameServerURL = string.Empty;

	string _marketURL = string.Empty;
	string _bundleURL = string.Empty;
	bool _showClientInfo = false;
	bool _clientShutdown = false;
	string _clientShutdownMessage = string.Empty;

    /// <summary>
    /// SetDefault overwrites these field initializers during OnCreate, so this false becomes true;
    /// defaults take effect only through SetDefault and its Default_ helpers.
    /// </summary>
    bool _useCoupon = false;

    bool _inviteFriendReward = true;

	bool _appleReview = false;

    bool _autoBattle = true;

	eObsanorPlatform _obsanorPlatform = eObsanorPlatform.TEST;

	int _conquestRankList_CallTime = 600; // 초

    string _specialAttendanceImageURL = string.Empty;

    bool _showLevelUpPackageButton = true;
    bool _showShopPackageButton = true;
	bool _showHeroPersuadeUIRefreshMenu = true;
    bool _checkGameServiceByObsanorOnPlatform = true;

    bool _showLanguageTestButton = true;
    bool _showHomePageButton = true;
    bool _showGameGuideButton = true;
    bool _showGameServiceButton = true;
    bool _showGameEventButton = true;
    bool _showLogoutButton = true;
    bool _showDeleteAccountButton = true;
    bool _showTCPButton = true;

	//-------------------------------------------
	public eGameServerType	GameServerType	{ get { return _gameServerType; } }
	public string			GameServerURL	{ get { return _gameServerURL; } }

	public eObsanorPlatform	ObsanorPlatform	{ get { return _obsanorPlatform; } }
	/// <summary>
	/// Only SERVICE selects the first address; TEST and every other value fall through to the
	/// second one.
	/// </summary>
	public string			ObsanorAppURL	{ get 
		{
			if(_obsanorPlatform == eObsanorPlatform.SERVICE)
				return "http://api.publisher.example/App/";
			else
				return "http://qaapi.publisher.example/App/";
		} }
	public string			ObsanorApiURL	{ get 
		{
			if(_obsanorPlatform == eObsanorPlatform.SERVICE)
				return "http://api.publisher.example/";
			else
				return "http://qaapi.publisher.example/";
		} }
	//-------------------------------------------
	public string ClientVersionUrl								{ get { return _cdnUrl + "/Version.txt"; } }
	/// <summary>
	/// Both URLs join the CDN base with a slash; with a debug build's built-in base ending in
	/// "google_dev" this yields ".../google_dev/VersionTable.txt".
	/// </summary>
	public string VersionTableURL								{ get { return _cdnUrl + "/VersionTable.txt"; } }
	/// <summary>
	/// These getters turn a null backing field into an empty string, so readers never receive null
	/// from them.
	/// </summary>
	public string MarketURL										{ get { return ( !string.IsNullOrEmpty( _marketURL ) ? _marketURL : string.Empty ); } }
	public string BundleURL										{ get { return ( !string.IsNullOrEmpty( _bundleURL ) ? _bundleURL : string.Empty ); } }
	public string ClientShutdownMessage							{ get { return ( !string.IsNullOrEmpty( _clientShutdownMessage ) ? _clientShutdownMessage : string.Empty ); } }
    public string SpecialAttendanceImageURL						{ get { return ( !string.IsNullOrEmpty( _specialAttendanceImageURL ) ? _specialAttendanceImageURL : string.Empty ); } }

    public bool ShowClientInfo									{ get { return _showClientInfo; } }
	public bool ClientShutdown									{ get { return _clientShutdown; } }
	public bool UseCoupon										{ get { return _useCoupon; } }
    public bool InviteFriendReward                              { get { return _inviteFriendReward; } }
	public bool AppleReview										{ get { return _appleReview; } }
	public bool AutoBattle										{ get { return _autoBattle; } }
    public int ConquestRankList_CallTime						{ get { return _conquestRankList_CallTime; } }
    public bool ShowLevelUpPackageButton                        { get { return _showLevelUpPackageButton; } }
    public bool ShowShopPackageButton                           { get { return _showShopPackageButton; } }
	public bool ShowHeroPersuadeUIRefreshMenu					{ get { return _showHeroPersuadeUIRefreshMenu; } }
    public bool CheckGameServiceByObsanorOnPlatform              { get { return _checkGameServiceByObsanorOnPlatform; } }
    public bool ShowLanguageTestButton                          { get { return _showLanguageTestButton; } }
    public bool ShowHomePageButton                              { get { return _showHomePageButton; } }
    public bool ShowGameGuideButton                             { get { return _showGameGuideButton; } }
    public bool ShowGameServiceButton                           { get { return _showGameServiceButton; } }
    public bool ShowGameEventButton                             { get { return _showGameEventButton; } }
    public bool ShowLogoutButton                                { get { return _showLogoutButton; } }
    public bool ShowDeleteAccountButton                         { get { return _showDeleteAccountButton; } }
    public bool ShowTCPButton                                   { get { return _showTCPButton; } }

	//==============================================================================================================
    public override void OnCreate()
    {
		// Setting 구성.
		SetDefault();

		// SetDefault does not touch _clientVersion, so the loaded version survives whichever order
		// the two calls run in.
		LoadClientVersion();
    }

	//==============================================================================================================
	public bool IsTestVersion()
	{
		// Unity reports true in the editor and in development builds; this alone decides the _dev
		// CDN suffix.
		return	Debug.isDebugBuild;
	}

    //===================================================================================
    // 기본 셋팅
    //===================================================================================
    string Default_CdnUrl()
    {
        // The CDN setting, when given, takes the place of the service CDN.
        if ( !string.IsNullOrEmpty( CdnUrlSetting ) )
            return CdnUrlSetting;

        string cdnUrl = string.Empty;

        //CDN 주소
        cdnUrl = "http://patch.publisher.example/WC_TW_CDN/";
		// The built-in base ends in "google" for release builds and "google_dev" for debug builds,
		// so the two read separate CDN folders.
		cdnUrl += "google";

		if ( IsTestVersion() )
		{
			cdnUrl += "_dev";
		}

        return cdnUrl;
    }

	//----------------------------------------------------------------------------------------------------------------
	string GetGameServerURL(eGameServerType gameServerType)
	{
		// The game server setting, when given, takes the place of every server type's address.
		if( !string.IsNullOrEmpty( GameServerUrlSetting ) )
			return GameServerUrlSetting;

		// A value with no case here gets an empty address.
		switch( gameServerType )
		{
			case eGameServerType.SERVICE:
				return "http://game.publisher.example:801/Service1.svc";
            case eGameServerType.KR_TEST:
                return "http://203.0.113.2:801/Service1.svc";
            case eGameServerType.DEV:
				return "http://192.168.60.153:801/GAME";
			case eGameServerType.LOCAL:
				return "http://localhost:801/GAME";
			case eGameServerType.IOS_TEST:
				return "http://iosgame.publisher.example:801/Service1.svc";
			case eGameServerType.TW_TEST:
				return "http://203.0.113.68:801/Service1.svc";
			case eGameServerType.H_PC:
				return "http://192.168.60.151:801/GAME";
			default:
				return string.Empty;
		}
	}

    //----------------------------------------------------------------------------------------------------------------
	bool Default_ShowClientInfo()
    {
		bool value = false;

        return value;
    }

	eGameServerType Default_GameServerType()
	{
		// NONE has no case in GetGameServerURL, so by default GameServerURL is empty until
		// GameServerUrlSetting or a startup GameServer value supplies one.
		return eGameServerType.NONE;
	}

    bool Default_UseCoupon()
    {
        // Replaces the false field initializer; a startup UseCoupon key can still turn it off.
        bool value = true;

        return value;
    }

    bool Default_InviteFriendReward()
    {
        bool value = true;

        return value;
    }

    //----------------------------------------------------------------------------------------------------------------
    void SetDefault()
    {
        //---------------------------------------------------------------
        _cdnUrl = Default_CdnUrl();

		// The URL is derived right after the type so the two match; SetStartupData repeats the
		// same pair of steps.
		_gameServerType = Default_GameServerType();
		_gameServerURL = GetGameServerURL( _gameServerType );

		_showClientInfo = Default_ShowClientInfo();

        _useCoupon = Default_UseCoupon();

        _inviteFriendReward = Default_InviteFriendReward();

		_appleReview = false;

        _autoBattle = true;  

		_conquestRankList_CallTime = 600;

		_clientShutdown = false;
		_clientShutdownMessage = string.Empty;

        // A startup SpecialAttendanceImageURL key replaces this built-in image address.
        _specialAttendanceImageURL = "http://cdn.publisher.example/service/IMG/SPECIAL_ATTANDANCE.jpg";

		_marketURL = string.Empty;
		_bundleURL = string.Empty;

		// TEST makes ObsanorAppURL and ObsanorApiURL return the non-SERVICE addresses until a
		// startup node sets ObsanorPlatform to SERVICE.
		_obsanorPlatform = eObsanorPlatform.TEST;

        _showLevelUpPackageButton = true;
        _showShopPackageButton = true;
		_showHeroPersuadeUIRefreshMenu = true;
        _checkGameServiceByObsanorOnPlatform = true;

        _showLanguageTestButton = true;
        _showHomePageButton = true;
        _showGameGuideButton = true;
        _showGameServiceButton = true;
        _showGameEventButton = true;
        _showLogoutButton = true;
        _showDeleteAccountButton = true;
        _showTCPButton = true;
    }

	//==============================================================================================================
	public System.Version GetClientVersion() //
	{
		return _clientVersion;
	}

	//==============================================================================================================
	public bool CheckClientVersion(System.Version lastVersion) //
	{
		//클라이언트 버전이 높으면.
		if( lastVersion != null && _clientVersion >= lastVersion )
		{
			// Reached only when lastVersion is non-null and not newer than the client.
			// System.Version compares component by component, so client 1.2.0 against 1.1.5 gives
			// true, but against 1.10.0 gives false because 2 < 10; a null lastVersion gives false.
			return true;
		}

		return false;
	}

	//==============================================================================================================
	void LoadClientVersion()
	{
		// Reads the text asset at Resources/ServiceData/Version. The whole text is parsed, so it
		// must be a bare version such as 1.2.3, or the System.Version constructor throws.
		var prefab = Resources.Load( "ServiceData/Version", typeof(TextAsset) ) as TextAsset;
        if( prefab != null && !string.IsNullOrEmpty( prefab.text ) )
		{
			_clientVersion = new System.Version( prefab.text );
		}
	}

	//==============================================================================================================
	public void SetStartupData( JSONNode jsonNode )
	{
		// A null node leaves every field as it is.
		if( jsonNode == null ) return;

		//--------------------------------------------------------
		if( jsonNode["GameServer"] != null )
		{
			// Any integer passes the cast; a number with no case in GetGameServerURL leaves
			// GameServerURL empty unless GameServerUrlSetting is set.
			_gameServerType = (eGameServerType)( SimpleJsonUtil.GetInt( jsonNode, "GameServer" ) );
			_gameServerURL = GetGameServerURL( _gameServerType );
		}

		if( jsonNode["ObsanorPlatform"] != null )
		{
			// Any value other than 0 (SERVICE) is treated as TEST by the Obsanor URL getters,
			// since they only test for SERVICE.
			_obsanorPlatform = (eObsanorPlatform)( SimpleJsonUtil.GetInt( jsonNode, "ObsanorPlatform" ) );
		}

		if( jsonNode["AppleReview"] != null )
		{
			_appleReview = ( SimpleJsonUtil.GetBool( jsonNode, "AppleReview" ) );
		}

        if (jsonNode["AutoBattle"] != null)
        {
            _autoBattle = (SimpleJsonUtil.GetBool(jsonNode, "AutoBattle"));
        }

		if( jsonNode["ConquestRankList_CallTime"] != null )
		{
			// Replaces the 600 default only when the key is present; no bounds are applied to the
			// value.
			_conquestRankList_CallTime = SimpleJsonUtil.GetInt( jsonNode, "ConquestRankList_CallTime" );
		}

        if (jsonNode["UseCoupon"] != null)
        {
            _useCoupon = (SimpleJsonUtil.GetBool(jsonNode, "UseCoupon"));
        }

        if (jsonNode["InviteFriendReward"] != null)
        {
			_inviteFriendReward = (SimpleJsonUtil.GetBool(jsonNode, "InviteFriendReward"));
        }

		if( jsonNode["BundleURL"] != null )
		{
			string bundleURL = SimpleJsonUtil.GetString( jsonNode, "BundleURL" );

			// An empty name keeps the previous _bundleURL instead of clearing it.
			if( !string.IsNullOrEmpty(bundleURL) )
			{
				// The name goes under the CDN's Bundles folder, so "pack_1" becomes _cdnUrl +
				// "/Bundles/pack_1", using the CDN base chosen in SetDefault.
				_bundleURL = _cdnUrl + "/Bundles/" + bundleURL;
			}
		}

		if( jsonNode["MarketURL"] != null )
		{
			// Stored as given, unlike BundleURL, so an empty value here clears the market address.
			_marketURL = SimpleJsonUtil.GetString( jsonNode, "MarketURL" );
		}

		if( jsonNode["ClientShutdown"] != null )
		{
            // The flag and ClientShutdownMessage are read as separate keys, so either can arrive
            // without the other.
            _clientShutdown = (SimpleJsonUtil.GetBool(jsonNode, "ClientShutdown"));
		}

		if( jsonNode["ClientShutdownMessage"] != null )
		{
			_clientShutdownMessage = SimpleJsonUtil.GetString( jsonNode, "ClientShutdownMessage" );
		}

        if (jsonNode["ShowClientInfo"] != null)
        {
            _showClientInfo = (SimpleJsonUtil.GetBool(jsonNode, "ShowClientInfo"));
        }

        if (jsonNode["SpecialAttendanceImageURL"] != null)
        {
            _specialAttendanceImageURL = SimpleJsonUtil.GetString(jsonNode, "SpecialAttendanceImageURL");
        }

        if (jsonNode["ShowLevelUpPackageButton"] != null)
        {
            _showLevelUpPackageButton = (SimpleJsonUtil.GetBool(jsonNode, "ShowLevelUpPackageButton"));
        }

		if( jsonNode["ShowShopPackageButton"] != null )
		{
            _showShopPackageButton = (SimpleJsonUtil.GetBool(jsonNode, "ShowShopPackageButton"));
		}

        if (jsonNode["ShowHeroPersuadeUIRefreshMenu"] != null)
        {
            _showHeroPersuadeUIRefreshMenu = (SimpleJsonUtil.GetBool(jsonNode, "ShowHeroPersuadeUIRefreshMenu"));
        }
		
        if( jsonNode["CheckGameServiceByObsanorOnPlatform"] != null )
        {
            _checkGameServiceByObsanorOnPlatform = ( SimpleJsonUtil.GetBool( jsonNode, "CheckGameServiceByObsanorOnPlatform" ) );
        }

        if( jsonNode["ShowLanguageTestButton"] != null )
        {
            _showLanguageTestButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowLanguageTestButton" ) );
        }

        if( jsonNode["ShowHomePageButton"] != null )
        {
            _showHomePageButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowHomePageButton" ) );
        }

        if( jsonNode["ShowGameGuideButton"] != null )
        {
            _showGameGuideButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowGameGuideButton" ) );
        }

        if( jsonNode["ShowGameServiceButton"] != null )
        {
            _showGameServiceButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowGameServiceButton" ) );
        }

        if( jsonNode["ShowGameEventButton"] != null )
        {
            _showGameEventButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowGameEventButton" ) );
        }

        if( jsonNode["ShowLogoutButton"] != null )
        {
            _showLogoutButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowLogoutButton" ) );
        }

        if( jsonNode["ShowDeleteAccountButton"] != null )
        {
            _showDeleteAccountButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowDeleteAccountButton" ) );
        }

        if( jsonNode["ShowTCPButton"] != null )
        {
            _showTCPButton = ( SimpleJsonUtil.GetBool( jsonNode, "ShowTCPButton" ) );
        }
    }

	//==============================================================================================================
	public string GetConfigURL_Service( JSONNode versionTableNode )
	{
		// Every failed lookup returns null: no table, no entry for this client's version, or an
		// empty folder name.
		if( versionTableNode == null ) return null;

		// 클라이언트 버전을 확인한다.
		string clientVersion = GetClientVersion().ToString();
		if( string.IsNullOrEmpty( clientVersion ) == true ) return null;
		if( versionTableNode[clientVersion] == null ) return null;

		// 클라이언트 버전의 Config 폴더를 확인한다.
		string configDir = SimpleJsonUtil.GetString( versionTableNode, clientVersion );
		// A present key whose value is empty still counts as not found.
		if( string.IsNullOrEmpty( configDir ) == true ) return null;

		// Config URL을 가져온다.
		return _cdnUrl + "/" + configDir;
	}

	//==============================================================================================================
	public string GetConfigURL_Development()
	{
        // Unlike GetConfigURL_Service, this skips the version table and points at a fixed
        // Client.cfg under the CDN base.
        return _cdnUrl + "/Client.cfg";
	}
}
