/*
 * Runs a lobby server and drives the game client against it. After login the client lands in lobby
 * 1, switches to lobby 7, sends a chat line and waits for it to come back from the server.
 * StepUntil steps frames between checks so the packets get processed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class TcpTests
	{
		[Fact]
		public void AfterLoginTheClientEntersALobbyChangesItAndGetsItsChatBackFromTheLobby()
		{
			using (LobbyServer.Server server = new LobbyServer.Server(0))
			{
				// The client takes its server address from this setting, so it is set before
				// GameStart.Fresh, using the port the server reports.
				HttpRequest_Dummy.TcpServerSetting = "127.0.0.1:" + server.Port;
				try
				{
					GameStart.Fresh("Tcp");
					TcpClient tcp = GameServer.Instance.TcpNetWork;
					Assert.True(StepUntil(() => tcp.CurrentLobby() == 1));

					// As the chat window does: change the channel, then send what the player typed.
					tcp.SendReqChangeLobby(7);
					Assert.True(StepUntil(() => tcp.CurrentLobby() == 7));
					tcp.SendChatMSG(eNetData.eCHAT_TYPE.NORMAL, ns.Single<GameInfo>.Instance.User.UserName, "hello lobby");
					ChatData chat = ns.Single<GameInfo>.Instance.Chat;
					Assert.True(StepUntil(() => chat.NormalChatMessage.Exists(m => m.msg.Contains("hello lobby"))));
					// The chat line that comes back must also carry the sender's GameID.
					Assert.Contains(ns.Single<GameInfo>.Instance.User.GameID, chat.NormalChatMessage.FindLast(m => m.msg.Contains("hello lobby")).msg);
				}
				finally
				{
					HttpRequest_Dummy.TcpServerSetting = string.Empty;
					if (GameServer.Instance != null)
						GameServer.Instance.TcpNetWork.Close();
					// Resetting the setting, closing the socket and forgetting the singletons
					// keeps the next test from reusing this client.
					GameStart.ForgetGameSingletons();
				}
			}
		}

		/// <summary>Steps frames while the packets travel, for 5 seconds at most.</summary>
		internal static bool StepUntil(Func<bool> done)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed < TimeSpan.FromSeconds(5))
			{
				PlayerHost.Step();
				Thread.Sleep(1);
			}
			// Checked once more after the loop, so a condition met during the final step still
			// counts.
			return done();
		}
	}
}
