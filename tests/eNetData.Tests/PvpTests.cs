using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using eNetData;
using eNetData.Common;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// Real-time PvP over TCP: the player's game hosts a friendly arena match and a rival, a socket speaking the client's
	/// frames, joins it through the lobby server, which the offline server tells who asks for a match. Two games cannot
	/// run in one process (the game keeps static state), so the rival's side is scripted.
	/// </summary>
	public class PvpTests
	{
		const string RivalID = "rival";

		/// <summary>The second player: its frames go out and come in as the client's do, its battle is what the test sends.</summary>
		sealed class Rival : IDisposable
		{
			readonly System.Net.Sockets.TcpClient _socket;
			readonly List<PackData> _received = new List<PackData>();

			/// <summary>Connects and enters the lobby under the rival's GameID.</summary>
			public Rival(int port)
			{
				_socket = new System.Net.Sockets.TcpClient("127.0.0.1", port);
				new Thread(Read) { IsBackground = true }.Start();
				Send(eTcpProtocol.EnterLobby, new TCP_LOBBY_REQ { GameID = RivalID });
				Receive(eTcpProtocol.EnterLobby);
			}

			void Read()
			{
				PacketBuffer buffer = new PacketBuffer();
				buffer.Init(1 << 20);
				byte[] chunk = new byte[8196];
				try
				{
					for (int size; (size = _socket.GetStream().Read(chunk, 0, chunk.Length)) > 0;)
						lock (_received)
						{
							buffer.WriteBuffer(chunk, size, 0);
							for (PackData pack; (pack = buffer.Read()) != null;)
								_received.Add(pack);
							buffer.InitPos();
						}
				}
				catch (Exception)
				{
				}
			}

			public void Send(eTcpProtocol protocol, object body)
			{
				byte[] frame = PacketToBytes.Make(protocol, Encoding.UTF8.GetBytes(NSJson.Serialize(body)));
				_socket.GetStream().Write(frame, 0, frame.Length);
			}

			/// <summary>A battle sync, as P2PNetworkManager_TCP.SendRpc makes it.</summary>
			public void Sync(eSyncType syncType, string method, params string[] args)
			{
				Send(eTcpProtocol.ArenaSync, new TCP_ARENA_SYNC { SyncType = syncType, MethodName = method, Arg = args.ToList() });
			}

			/// <summary>The first frame of the protocol (a sync of the method) not taken yet; the game runs while it travels.</summary>
			public string Receive(eTcpProtocol protocol, string method = null)
			{
				PackData found = null;
				TcpTests.StepUntil(() =>
				{
					lock (_received)
						found = _received.Find(pack => pack.Protocol == (int)protocol && (method == null || NSJson.Deserialize<TCP_ARENA_SYNC>(Body(pack)).MethodName == method));
					return found != null;
				});
				Assert.True(found != null, "no " + protocol + " " + method);
				lock (_received)
					_received.Remove(found);
				return Body(found);
			}

			public TCP_ARENA_SYNC ReceiveSync(string method)
			{
				return NSJson.Deserialize<TCP_ARENA_SYNC>(Receive(eTcpProtocol.ArenaSync, method));
			}

			static string Body(PackData pack)
			{
				return (pack.BodyData != null) ? Encoding.UTF8.GetString(pack.BodyData) : string.Empty;
			}

			public void Dispose()
			{
				_socket.Close();
			}
		}

		/// <summary>The player opens a friendly match as its host; the matching dialog shows the PIN the server gave.</summary>
		static string HostFriendlyMatch()
		{
			ArenaTests.OpenArena("OnClick_OpenArenaRankUI");
			PlayerCommands.Do("tap ArenaUI.OnClick_FriendlyMatchStart");
			PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
			PlayerCommands.Do("tap TroopOrganizationUI.OnClick_BattleStart");
			return TerritoryUIManager.Instance.arenaMatchingUI._matchingMessage.text;
		}

		/// <summary>The rival asks to join by the PIN (the game server tells the lobby server) and enters the match pushed to it.</summary>
		static TCP_ARENA_MATCH JoinMatch(LobbyServer.Server lobby, Rival rival, string pin)
		{
			Assert.Equal(ns.Single<GameInfo>.Instance.User.GameID, lobby.Match(RivalID, "FriendlyMatch" + pin, false));
			TCP_ARENA_MATCH match = NSJson.Deserialize<TCP_ARENA_MATCH>(rival.Receive(eTcpProtocol.ArenaMatch));
			rival.Send(eTcpProtocol.ArenaPlayerConnect, new TCP_ARENA_CONNECT { GameID = RivalID, MatchID = match.MatchID });
			return match;
		}

		static void WithLobby(Action<LobbyServer.Server> test)
		{
			using (LobbyServer.Server lobby = new LobbyServer.Server(0))
			{
				HttpRequest_Dummy.TcpServerSetting = "127.0.0.1:" + lobby.Port;
				HttpRequest_Dummy.ArenaMatchSetting = lobby.Match;
				try
				{
					GameStart.Fresh("Pvp");
					Assert.True(TcpTests.StepUntil(() => GameServer.Instance.TcpNetWork.CurrentLobby() != 0));
					test(lobby);
				}
				finally
				{
					HttpRequest_Dummy.TcpServerSetting = string.Empty;
					HttpRequest_Dummy.ArenaMatchSetting = null;
					if (GameServer.Instance != null)
						GameServer.Instance.TcpNetWork.Close();
					GameStart.Reset();
				}
			}
		}

		// The host's friendly match under its PIN; the rival joins: both are pushed the match, enter it, hear of each
		// other and that play may start; the rival joins the host with its deck, the host starts the real-time battle
		// and sends its own; the host's end of turn reaches the rival, the turns change in step; the rival gives up,
		// the host wins, reports the result and sends it on; leaving it closes the match, which the rival hears. The win
		// is in the host's arena record.
		[Fact]
		public void TwoPlayersMeetInAFriendlyMatchAndPlayTheArenaBattleToItsResult()
		{
			WithLobby(lobby =>
			{
				using (Rival rival = new Rival(lobby.Port))
				{
					string host = ns.Single<GameInfo>.Instance.User.GameID;
					string pin = HostFriendlyMatch();
					TCP_ARENA_MATCH match = JoinMatch(lobby, rival, pin);
					Assert.Equal(host, match.HostID);
					Assert.Equal(RivalID, match.ClientID);
					Assert.Equal(host, NSJson.Deserialize<TCP_ARENA_CONNECT>(rival.Receive(eTcpProtocol.ArenaPlayerConnectSync)).GameID);
					rival.Receive(eTcpProtocol.ArenaPlayReady);
					P2PNetworkManager_TCP p2p = (P2PNetworkManager_TCP)GameGlobal.Inst._p2pNetworkMgr;
					Assert.True(p2p._isHost);
					Assert.Equal(match.MatchID, p2p.MatchInfo.MatchID);

					// The rival brings the player's own arena deck; its join comes back to it too (ALL_SYNC).
					string deck = ns.Single<GameInfo>.Instance.GetHeroDeckDataString(false, deckType: eHeroDeckType.Arena);
					rival.Sync(eSyncType.ALL_SYNC, "PLAYER_JOIN", "Rival", deck);
					rival.ReceiveSync("PLAYER_JOIN");
					TCP_ARENA_SYNC hostInfo = rival.ReceiveSync("SEND_HOST_INFO");
					Assert.Equal(ns.Single<GameInfo>.Instance.User.UserName, hostInfo.Arg[1]);
					Assert.True(TcpTests.StepUntil(() => GameManager.Instance != null && GameManager.Instance._battleLoaded));
					scBattleInfo battle = GameManager.Instance._battleScene._battleSceneInfo;
					Assert.Equal(BattleMode.REALTIME_PVP, battle._battleMode);
					Assert.Equal("Rival", battle._userName_enemy);
					Assert.Equal(hostInfo.Arg[2], p2p._battleKey);

					// The host's first unit ends its turn: the rival sees it, and the turn changes once both say so.
					Assert.True(GameManager.Instance.IsMyControlInP2P());
					PlayerCommands.Do("tap UIEventTrigger.OnClick EndTurn");
					rival.ReceiveSync("BUTTON_END_TURN");
					TCP_ARENA_SYNC turn = rival.ReceiveSync("TURN_CHANGED");
					rival.Sync(eSyncType.OTHER_SYNC, "TURN_CHANGED", turn.Arg[0], "", "", "0", "0");
					Assert.True(TcpTests.StepUntil(() => !TurnManager.Instance._isDoingTurnChange && !GameManager.Instance.IsMyControlInP2P()));

					rival.Sync(eSyncType.OTHER_SYNC, "BATTLE_GIVEUP", "True", "Rival");
					TCP_ARENA_SYNC end = rival.ReceiveSync("BATTLE_END");
					RES_ARENA_BATTLE_RESULT result = NSJson.Deserialize<RES_ARENA_BATTLE_RESULT>(end.Arg[1]);
					Assert.Equal(new[] { ns.Single<GameInfo>.Instance.User.UserName + ":1", "Rival:2" }, result.ResultList.Select(r => r.Name + ":" + r.State));
					BattleResultPanel panel = (BattleResultPanel)BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL);
					Assert.True(panel._resultInfo._isWin);

					PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
					Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
					rival.Receive(eTcpProtocol.ArenaClose);
					Assert.Null(p2p.MatchInfo);
					GameServer.Instance.Request.request_GetGameData(eGetGameDataType.ARENA, null);
					Assert.Equal(1, ns.Single<GameInfo>.Instance.Arena._myArenaRankInfo.Win);
				}
			});
		}

		// Through the game server, the invited side's PIN under which no host waits is not found; a rival who drops
		// after entering the match ends it on the host's side before any battle, back to Territory.
		[Fact]
		public void AnUnknownPinFindsNoMatchAndARivalWhoDropsEndsTheMatch()
		{
			NetworkTests.ThroughTheGameServer(server => WithLobby(lobby =>
			{
				ArenaTests.OpenArena("OnClick_OpenArenaRankUI");
				PlayerCommands.Do("tap ArenaUI.OnClick_FriendlyMatchStart");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OpenFriendlyMatchUI");
				PlayerCommands.Do("tap ArenaFriendlyMatchUI.OnClick_FriendlyMatchStartBt");
				PlayerCommands.Do("type ArenaMatchingUI._tempPIN 9999");
				PlayerCommands.Do("tap ArenaMatchingUI.OnClick_FriendlyMatchFindUser");
				MessageBox1 box = UnityEngine.Object.FindObjectOfType<MessageBox1>();
				Assert.Equal("MatchFail", box._title.text);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap ArenaFriendlyMatchUI.OnClick_Close");
				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_Close");

				SceneBase territory = ns.Single<SceneManager>.Instance.CurrScene;
				using (Rival rival = new Rival(lobby.Port))
				{
					JoinMatch(lobby, rival, HostFriendlyMatch());
					rival.Receive(eTcpProtocol.ArenaPlayReady);
				}
				Assert.True(TcpTests.StepUntil(() => ns.Single<SceneManager>.Instance.CurrScene != territory && PlayerHost.CurrentScene == GameScenes.Territory
					&& !TerritoryUIManager.Instance.arenaMatchingUI.IsVisible));
			}));
		}
	}
}
