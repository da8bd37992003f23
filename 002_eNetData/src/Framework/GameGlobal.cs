using UnityEngine;

/// <summary>
/// The global object that the first scene loads from "Prefabs/Common/GameGlobal" and that lasts
/// for the whole run. It carries out the scene changes queued with SceneManager.ChangeSceneAsync,
/// holds the arena network pieces shared between the matching screens and the battle, and the
/// friendly match choice.
/// </summary>
public class GameGlobal : MonoBehaviour
{
	public static GameGlobal Inst = null;

	/// <summary>
	/// The arena matches through the TCP server (P2PNetworkManager_TCP) rather than the engine's
	/// own networking.
	/// </summary>
	public bool _arenaUseTCP = true;

	public GameObject _p2pNetworkStuffObj;
	public P2PNetworkManager _p2pNetworkMgr;
	public P2PNetworkCommunicator _p2pNetworkCom;
	public UserCommandController _userCmdCtrl;

	private bool _isFriendlyMatch = false;
	private string _friendlyMatchInfoTempPIN = string.Empty;

	void Awake()
	{
		Inst = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		SceneManager.Instance.Update();
	}

	public bool GetIsFriendlyMatch()
	{
		return _isFriendlyMatch;
	}

	public void SetIsFriendlyMatch(bool value)
	{
		_isFriendlyMatch = value;
	}

	public string GetFriendlyMatchInfoTempPIN()
	{
		return _friendlyMatchInfoTempPIN;
	}

	public void SetFriendlyMatchInfoTempPIN(string pin)
	{
		_friendlyMatchInfoTempPIN = pin;
	}
}
