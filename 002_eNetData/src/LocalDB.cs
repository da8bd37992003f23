/*
 * Wraps Unity PlayerPrefs in small typed stores, each limited to its own list of allowed keys.
 * LocalData does the key checks and the string, int and bool reads and writes, and stores bools as
 * 1 or 0. The subclasses turn fixed keys into properties with defaults. LocalDB owns one instance
 * of each store, and its OnCreate installs the allowed keys. A store whose list is null accepts
 * any non-empty key. Cleanup deletes only listed keys, while CleanupAll wipes every preference.
 */
using UnityEngine;


//========================================================================
// LocalData
//========================================================================
public class LocalData
{
	/// <summary>
	/// Allowed keys; null means any non-empty key is accepted.
	/// </summary>
	private string[] _keys = null;
	
	/// <summary>
	/// Null or empty keys are always rejected, even when _keys is null. The match uses
	/// string.CompareTo returning 0.
	/// </summary>
	public bool IsValidKey(string key)
	{
		if (!string.IsNullOrEmpty(key))
		{
			if (_keys == null)
				return true;
			
			for (int i = 0; i < _keys.Length; ++i)
			{
				if (key.CompareTo(_keys[i]) == 0)
					return true;
			}
		}
		
		return false;
	}
	
	public void SetKeys(string[] keys)
	{
		_keys = keys;
	}
	
	/// <summary>
	/// Deletes only the listed keys, so a store with null keys deletes nothing.
	/// </summary>
	public void Cleanup()
	{
		if (_keys != null)
		{
			for (int i = 0; i < _keys.Length; ++i)
			{
				PlayerPrefs.DeleteKey(_keys[i]);
			}
		}
	}

	/// <summary>
	/// Deletes any non-empty key without checking the allowed list.
	/// </summary>
	public void ClearData(string key)
	{
		if (!string.IsNullOrEmpty(key))
		{
			PlayerPrefs.DeleteKey(key);
		}
	}

	public bool HasData(string key)
	{
		if (IsValidKey(key))
		{
			return PlayerPrefs.HasKey(key);
		}

		return false;
	}
	
	/// <summary>
	/// A key stored with an empty value reads as empty here, so this returns false even though
	/// HasData would return true.
	/// </summary>
	public bool HasStringData(string key)
	{
		return !string.IsNullOrEmpty(GetStringData(key));
	}
	
	public string GetStringData(string key)
	{
		if (IsValidKey(key))
		{
			string value = PlayerPrefs.GetString(key);
			if (!string.IsNullOrEmpty(value))
				return value;
		}
		
		return string.Empty;
	}
	
	public void SetStringData(string key, string val)
	{
		if (IsValidKey(key))
		{
			if (!string.IsNullOrEmpty(val))
			{
				PlayerPrefs.SetString(key, val);
			}
			else
			{
				// Null or empty values are still written as an empty string, so the key exists
				// afterwards.
				PlayerPrefs.SetString(key, string.Empty);
			}
		}
	}
	
	public bool HasIntData(string key)
	{
		return HasData(key);
	}
	
	public int GetIntData(string key)
	{
		if (IsValidKey(key))
		{
			// A missing key, or one rejected by IsValidKey, reads as 0.
			return PlayerPrefs.GetInt(key, 0);
		}
		
		return 0;
	}
	
	public void SetIntData(string key, int val)
	{
		if (IsValidKey(key))
		{
			PlayerPrefs.SetInt(key, val);
		}
	}
	
	public bool HasBoolData(string key)
	{
		return HasData(key);
	}
	
	public bool GetBoolData(string key)
	{
		if (IsValidKey(key))
		{
			// Bools are stored as ints, so any nonzero stored int reads as true.
			return PlayerPrefs.GetInt(key, 0) != 0 ? true : false;
		}
		
		return false;
	}
	
	public void SetBoolData(string key, bool val)
	{
		if (IsValidKey(key))
		{
			PlayerPrefs.SetInt(key, val ? 1 : 0);
		}
	}
}


//========================================================================
// LocalAccountData
//========================================================================
public class LocalAccountData : LocalData
{
	private bool _guestUser = false;
	private bool _isDummyUser = false;
	
	public bool IsGuestUser
	{
		get { return _guestUser; }
		set { _guestUser = value; }
	}

	/// <summary>
	/// The key changes with the dummy, guest and platform flags, so the same property reads a
	/// different slot per mode. A null key from an unmatched platform makes reads return empty and
	/// writes do nothing.
	/// </summary>
	public string UserID
	{
		get
		{
			return GetStringData(GetKey_UserID());
		}
		set
		{
			string keyString = GetKey_UserID();
			string valString = !string.IsNullOrEmpty(value) ? value : string.Empty;
			SetStringData(keyString, valString);
		}
	}
	
	public string UserPassword
	{
		get
		{
			return GetStringData(GetKey_UserPassword());
		}
		set
		{
			string keyString = GetKey_UserPassword();
			string valString = !string.IsNullOrEmpty(value) ? value : string.Empty;
			SetStringData(keyString, valString);
		}
	}
	
	public string UserToken
	{
		get
		{
			return GetStringData(GetKey_UserToken());
		}
		set
		{
			string keyString = GetKey_UserToken();
			string valString = !string.IsNullOrEmpty(value) ? value : string.Empty;
			SetStringData(keyString, valString);
		}
	}
	
	public string UserEmail
	{
		get
		{
			return GetStringData(GetKey_UserEmail());
		}
		set
		{
			string keyString = GetKey_UserEmail();
			string valString = !string.IsNullOrEmpty(value) ? value : string.Empty;
			SetStringData(keyString, valString);
		}
	}

	public void SetDummyUser(bool dummy)
	{
		_isDummyUser = dummy;
	}

	/// <summary>
	/// Priority is dummy, then guest, then the service platform; any other platform gives null.
	/// </summary>
	private string GetKey_UserID()
	{
		if (_isDummyUser)
			return "DummyUserID";

		if (_guestUser)
			return "GuestUserID";

		switch (ServiceInfo.Platform)
		{
		case eNetData.Common.eUserType.MOBILE:	return "PlatformMobileUserID";
		case eNetData.Common.eUserType.GUEST:	return "PlatformGuestUserID";
		case eNetData.Common.eUserType.ZALVANOR:	return "PlatformTWZalvanorUserID";
		default:								break;
		}

		return null;
	}

	private string GetKey_UserToken()
	{
		if (_isDummyUser)
			return "DummyUserToken";
		
		if (_guestUser)
			return "GuestUserToken";
		
		switch (ServiceInfo.Platform)
		{
		case eNetData.Common.eUserType.MOBILE:	return "PlatformMobileUserToken";
		case eNetData.Common.eUserType.GUEST:	return "PlatformGuestUserToken";
		case eNetData.Common.eUserType.ZALVANOR:	return "PlatformZalvanorUserToken";
		default:								break;
		}
		
		return null;
	}

	/// <summary>
	/// The guest flag is not checked here, so a guest on the MOBILE platform uses the MOBILE
	/// password key.
	/// </summary>
	private string GetKey_UserPassword()
	{
		if (_isDummyUser)
			return "DummyUserPassword";

		switch (ServiceInfo.Platform)
		{
		case eNetData.Common.eUserType.MOBILE:	return "PlatformMobileUserPassword";
		default:								break;
		}
		
		return null;
	}

	private string GetKey_UserEmail()
	{
		if (_isDummyUser)
			return "DummyUserEmail";
		
		switch (ServiceInfo.Platform)
		{
		case eNetData.Common.eUserType.MOBILE:	return "PlatformMobileUserEmail";
		default:								break;
		}
		
		return null;
	}
	
	public bool HasUserID()
	{
		return HasStringData(GetKey_UserID());
	}
	
	public bool HasUserPassword()
	{
		return HasStringData(GetKey_UserPassword());
	}
	
	public bool HasUserToken()
	{
		return HasStringData(GetKey_UserToken());
	}
	
	/// <summary>
	/// MOBILE needs an ID and password, ZALVANOR only an ID, and every other platform needs an ID
	/// and token.
	/// </summary>
	public bool HasAccountData()
	{
		if (ServiceInfo.Platform == eNetData.Common.eUserType.MOBILE)
		{
			return HasUserID() && HasUserPassword();
		}
		else if (ServiceInfo.Platform == eNetData.Common.eUserType.ZALVANOR)
		{
			return HasUserID();
		}
		return HasUserID() && HasUserToken();
	}
}


//========================================================================
// LocalDB
//========================================================================
public class LocalBundleData : LocalData
{
	/// <summary>
	/// Keyed by bundle URL with the stored version as an int. A stored 3 against version 4 needs an
	/// update, an equal version does not, and a missing entry always does.
	/// </summary>
	public bool IsRequireUpdate(string bundleURL, int version)
	{
		if (HasData(bundleURL))
			return GetIntData(bundleURL) < version;
		
		return true;
	}
}
public class LocalOptionData : LocalData
{
	public bool SoundEffect
	{
		get
		{
			// An unset option falls back to on here; the battle auto and accel buttons fall back
			// to off instead.
			return HasData("SoundEffect") ? GetBoolData("SoundEffect") : true;
		}
		
		set
		{
			SetBoolData("SoundEffect", value);
		}
	}

	public bool BGM
	{
		get
		{
			return HasData("BGM") ? GetBoolData("BGM") : true;
		}
		
		set
		{
			SetBoolData("BGM", value);
		}
	}

	public bool PushMessage
	{
		get
		{
			return HasData("PushMessage") ? GetBoolData("PushMessage") : true;
		}

		set
		{
			SetBoolData("PushMessage", value);
		}
	}

	public bool AlarmMessage
	{
		get
		{
			return HasData("AlarmMessage") ? GetBoolData("AlarmMessage") : true;
		}
		
		set
		{
			SetBoolData("AlarmMessage", value);
		}
	}



	public bool BattleAutoButton
	{
		get
		{
			return HasData("BattleAutoButton") ? GetBoolData("BattleAutoButton") : false;
		}
		
		set
		{
			SetBoolData("BattleAutoButton", value);
		}
	}

	public bool BattleAccelButton
	{
		get
		{
			return HasData("BattleAccelButton") ? GetBoolData("BattleAccelButton") : false;
		}
		
		set
		{
			SetBoolData("BattleAccelButton", value);
		}
	}

	public bool BattleTurnUI
	{
		get
		{
			return HasData("BattleTurnUI") ? GetBoolData("BattleTurnUI") : true;
		}
		
		set
		{
			SetBoolData("BattleTurnUI", value);
		}
	}
}
public class LocalHelpData : LocalData
{
	/// <summary>
	/// Only the key's presence matters; SetView writes 1 to mark the help page as seen.
	/// </summary>
	public bool IsView(string key)
	{
		return HasIntData(key);
	}
	
	public void SetView(string key)
	{
		SetIntData(key, 1);
	}
}
public class LocalBattleData : LocalData
{
	public int BattleSpeed
	{
		get
		{
			// Defaults to speed 1 until a value is saved.
			return HasData("BattleSpeed") ? GetIntData("BattleSpeed") : 1;
		}
		
		set
		{
			SetIntData("BattleSpeed", value);
		}
	}
}
public class LanguageData : LocalData
{
	public bool HasLanguage()
	{
		return HasStringData("Language");
	}
	public string Language
	{
		get
		{
			return HasLanguage() ? GetStringData("Language") : string.Empty;
		}
		
		set
		{
			SetStringData( "Language", !string.IsNullOrEmpty(value) ? value : string.Empty );
		}
	}
}
public class ClientDBData : LocalData
{
	public bool IsFirstRun
	{
		get
		{
			bool yes = true;
			// An absent key counts as a first run; after that the stored bool decides.
			return HasData ("ClientFirstRun") ? GetBoolData ("ClientFirstRun") == yes : true;
		}

		set
		{
			SetBoolData ("ClientFirstRun", value);
		}
	}	
}

/// <summary>
/// Owns one store per kind of local data. Shop uses plain LocalData, so its keys are read and
/// written through the base methods.
/// </summary>
public class LocalDB : ns.ISingleton
{
	public static LocalDB Instance { get { return ns.Single<LocalDB>.Instance; } }
	public ClientDBData Client = new ClientDBData();
	public LocalAccountData Account = new LocalAccountData();
	public LanguageData Language = new LanguageData();
	public LocalBundleData Bundle = new LocalBundleData();
	public LocalOptionData Option = new LocalOptionData();
	public LocalHelpData Help = new LocalHelpData();
	public LocalBattleData Battle = new LocalBattleData();
	public LocalData Shop = new LocalData();

	/// <summary>
	/// Until this runs, every store's key list is null and accepts any key. Language and Bundle
	/// stay open to any key because their keys are set to null.
	/// </summary>
	public override void OnCreate()
	{
		Client.SetKeys(new string[]{
			"ClientFirstRun",
			"ShowSpecialAttendance"
		});


		Account.SetKeys(new string[]{
			"DummyUserID", "GuestUserID", "PlatformMobileUserID", "PlatformGuestUserID", "PlatformTWZalvanorUserID",
			"DummyUserToken", "GuestUserToken", "PlatformMobileUserToken", "PlatformGuestUserToken", "PlatformZalvanorUserToken",
			"DummyUserPassword", "PlatformMobileUserPassword",
			"DummyUserEmail", "PlatformMobileUserEmail"
			});
		
		Language.SetKeys(null);

		
		Bundle.SetKeys(null);
		
		Option.SetKeys(new string[]{
			"SoundEffect",
			"BGM",
			"PushMessage",
			"AlarmMessage",
			"BattleAutoButton",
			"BattleTurnUI",
			"BattleAccelButton"
			});
		
		Help.SetKeys(new string[]{
			"HelpBattle",
			"HelpHeroSetting",
			"HelpHeroGet",
			"HelpHeroGradeup",
			"HelpHeroLevelup",
			"HelpHeroMaxLevelup"
			});

		Shop.SetKeys(new string[]{
			"ShopPackage_EnterTerritory",
			"ShowPackage_HeroInventory",
			"ShowPackage_NoSkillPointCost",
			"ShowPackage_EnterDungeon"				
		});

		Battle.SetKeys(new string[]{
			"BattleSpeed",
		});
	}

	/// <summary>
	/// Language is not cleaned, and Bundle's null key list means its call deletes nothing.
	/// </summary>
	public void Cleanup()
	{
		Account.Cleanup();
		Bundle.Cleanup();
		Option.Cleanup();
		Help.Cleanup();
		Shop.Cleanup();
		Client.Cleanup();
		Battle.Cleanup();
	}

	public void CleanupAll()
	{
		// Removes every preference, including language and bundle versions that Cleanup leaves.
		PlayerPrefs.DeleteAll();
	}
}
