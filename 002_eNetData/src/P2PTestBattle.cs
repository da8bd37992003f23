using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Debug screen for hosting or joining a test battle through Unity's legacy MasterServer, without
/// automatic matchmaking.
/// </summary>
public class P2PTestBattle : MonoBehaviour
{
	public string _gameTypeName = "WorldConqeustG_Arena_Test";

	public float btnX;
	public float btnY;
	public float btnW;
	public float btnH;

	P2PNetworkManager_Default _p2pNetworkMgr;

	// Use this for initialization
	void Start()
	{
		// Layout is taken from screen size. Height uses width as well, so the buttons are square.
		btnX = Screen.width * 0.05f;
		btnY = Screen.height * 0.5f;
		btnW = Screen.width * 0.1f;
		btnH = Screen.width * 0.1f;

		_p2pNetworkMgr = GameGlobal.Inst._p2pNetworkMgr as P2PNetworkManager_Default;
	}

	/// <summary>
	/// The host sends BATTLE_LOAD_STARTED only after a player joins, so the client starts loading
	/// the battle scene only once both sides are present.
	/// </summary>
	void StartServer()
	{
        _p2pNetworkMgr.StartHost(ConnectionTesterStatus.LimitedNATPunchthroughSymmetric, () => { }, (playerName, heroDataString) =>
		{
            // 클라이언트를 untiy 에 직접 접속을 몇 번 시도했는진 모르겠는데.. client가 Join 할때까지 host 가 대기하다가.
            // join 하면... BATTLE_LOAD_STARTED 를 보내면 client 가 battle scene 을 로딩 시작하게 하기 때문에
            // 서버는 battle joad started 를 보내기 전에.. other player join 을 체크한다.
			NSDebug.Log("player joined, battle load start", LogCat.P2P_NETWORK_TEST);
			P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.BATTLE_LOAD_STARTED);
		});
	}

    /// <summary>
    /// RefreshHostList
    /// </summary>
    /// <returns></returns>
    IEnumerator RefreshHostList()
    {
        MasterServer.ClearHostList();
        MasterServer.RequestHostList(_p2pNetworkMgr._gameTypeName);

        float elapsed = 0.0f;
        while (true)
        {
            elapsed += Time.deltaTime;

            _p2pNetworkMgr._hostDataList = MasterServer.PollHostList();

            NSDebug.Log("PollHostList...", LogCat.P2P_NETWORK_TEST);

            if (_p2pNetworkMgr._hostDataList.Length > 0)
            {
                //host list가 왔는데, matching 중에는 다른 RoomInfo 확인을 할수 없게 해야한다.
                NSDebug.Log("received hostList, host count: " + _p2pNetworkMgr._hostDataList.Length, LogCat.P2P_NETWORK_TEST);

                //get all host info, then clear host list yielddata. 
                MasterServer.ClearHostList();
                break;
            }

            if (elapsed >= 4.0f)
            {
                break;
            }

            //wait
            yield return null;
        }
    }

	// debug test용으로(mono) rest client api를 쓸수없는 문제로, 자동매치메이킹은 하지 않는다. 
	void OnGUI()
	{
		// Start Server / Refresh Host List..
		if (!Network.isClient && !Network.isServer)
		{
			if (GUI.Button(new Rect(btnX, btnY, btnW, btnH), "Start Server"))
			{
				NSDebug.Log("Starting Server!", LogCat.P2P_NETWORK_TEST);
				StartServer();
			}

			if (GUI.Button(new Rect(btnX, btnY * 1.2f + btnH, btnW, btnH), "Refresh Hosts"))
			{
				NSDebug.Log("Refreshing!", LogCat.P2P_NETWORK_TEST);
				StartCoroutine(RefreshHostList());
			}

			if (_p2pNetworkMgr._hostDataList != null)
			{
				// One button per found host, stacked by index beside the Refresh button.
				for (int i = 0; i < _p2pNetworkMgr._hostDataList.Length; i++)
				{
					HostData hostData = _p2pNetworkMgr._hostDataList[i];
					if (GUI.Button(new Rect(btnX * 1.5f + btnW, btnY * 1.2f + btnH * i, btnW * 3, btnH * 0.5f), hostData.gameName))
					{
						Network.Connect(hostData);
					}
				}
			}
		}

	}
}
