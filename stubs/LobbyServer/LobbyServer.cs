// Stand-in for the game's lobby/chat TCP server: it enters lobbies, answers lobby changes and relays chat within a lobby;
// as the arena server it pairs the players that the game server sends it and relays their battle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LobbyServer
{
	/// <summary>
	/// Listens on 127.0.0.1. Frames are the client's: a 16-byte header (protocol int, kind short where 1 is a game
	/// packet, a short, LZ4 body size, plain body size) and an LZ4 block of UTF-8 JSON (or none). Runs until Dispose.
	/// A match made (Match) is played here: each player enters it (9957), both hear of the other (9959) and that play
	/// may start (9961) once both are in, each sync (9962) goes to both or to the other by its SyncType in the order it
	/// came, and a player who closes the match (9964) or drops is told to the other (9964, 9960 with its GameID).
	/// </summary>
	public sealed class Server : IDisposable
	{
		const int HeaderSize = 16;
		const int Chat = 9950, EnterLobby = 9951, ChangeLobby = 9952;
		const int NormalChat = 0, SystemChat = 7;
		const int FirstLobby = 1, ChangeDone = 0;
		const int ArenaMatch = 9955, ArenaEnter = 9957, ArenaEnterFail = 9958, ArenaPlayerIn = 9959, ArenaPlayerDrop = 9960;
		const int ArenaPlayReady = 9961, ArenaSync = 9962, ArenaClose = 9964;
		const int OtherSync = 1;

		readonly TcpListener _listener;
		// Every table below is kept under the lock of this one.
		readonly Dictionary<Stream, int> _lobbyOf = new Dictionary<Stream, int>();
		readonly Dictionary<Stream, string> _gameIdOf = new Dictionary<Stream, string>();
		// The players waiting for a match by the key they wait under, the matches by id and each player's match.
		readonly Dictionary<string, string> _waiting = new Dictionary<string, string>();
		readonly Dictionary<string, Dictionary<Stream, JObject>> _matches = new Dictionary<string, Dictionary<Stream, JObject>>();
		readonly Dictionary<Stream, Dictionary<Stream, JObject>> _matchOf = new Dictionary<Stream, Dictionary<Stream, JObject>>();
		int _lastMatch = 0;

		/// <summary>port 0 takes any free port; Port tells which.</summary>
		public Server(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			Task.Run(Accept);
		}

		public int Port { get; private set; }

		async Task Accept()
		{
			while (true)
			{
				System.Net.Sockets.TcpClient client;
				try
				{
					client = await _listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				NetworkStream stream = client.GetStream();
				lock (_lobbyOf)
					_lobbyOf[stream] = 0;
				_ = Task.Run(() => Serve(client, stream));
			}
		}

		void Serve(System.Net.Sockets.TcpClient client, NetworkStream stream)
		{
			byte[] header = new byte[HeaderSize];
			try
			{
				while (true)
				{
					stream.ReadExactly(header, 0, HeaderSize);
					int size = BitConverter.ToInt32(header, 8);
					byte[] body = new byte[size];
					stream.ReadExactly(body, 0, size);
					if (BitConverter.ToInt16(header, 4) != 1)
						continue;
					string json = (size == 0) ? "" : Encoding.UTF8.GetString(LZ4.LZ4Codec.Decode(body, 0, size, BitConverter.ToInt32(header, 12)));
					Handle(stream, BitConverter.ToInt32(header, 0), json.StartsWith("{") ? JObject.Parse(json) : null);
				}
			}
			catch (Exception)
			{
			}
			lock (_lobbyOf)
			{
				string gameID;
				_gameIdOf.TryGetValue(stream, out gameID);
				Leave(stream, ArenaPlayerDrop, gameID ?? "");
				EndWait(gameID);
				_lobbyOf.Remove(stream);
				_gameIdOf.Remove(stream);
			}
			client.Close();
		}

		/// <summary>
		/// The game server's word that a player (by the GameID it entered the lobby with) asks for a match under the key
		/// (a mode, or a friendly match's PIN). With another player waiting under the key, the two are matched, the one
		/// who waited hosting, and both are sent the match (9955) with this server as the arena's; otherwise the player
		/// waits under the key when it may. A player's earlier wait ends first; a null key only ends it. Returns the
		/// host's GameID, or null when no match is made and the player does not wait.
		/// </summary>
		public string Match(string gameID, string key, bool mayWait)
		{
			lock (_lobbyOf)
			{
				EndWait(gameID);
				string host;
				if (key != null && _waiting.TryGetValue(key, out host))
				{
					_waiting.Remove(key);
					string matchID = "Match" + (++_lastMatch);
					_matches[matchID] = new Dictionary<Stream, JObject>();
					JObject match = new JObject { ["MatchID"] = matchID, ["SvrInfo"] = "127.0.0.1|" + Port, ["HostID"] = host, ["ClientID"] = gameID };
					foreach (string player in new[] { host, gameID })
						foreach (Stream to in _gameIdOf.Where(client => client.Value == player).Select(client => client.Key))
							Send(to, ArenaMatch, match);
					return host;
				}
				if (key == null || !mayWait)
					return null;
				_waiting[key] = gameID;
				return gameID;
			}
		}

		void EndWait(string gameID)
		{
			foreach (string key in _waiting.Where(wait => wait.Value == gameID).Select(wait => wait.Key).ToList())
				_waiting.Remove(key);
		}

		/// <summary>The player leaves its match, if it is in one: the others are told with the protocol and body given.</summary>
		void Leave(Stream from, int protocol, string body)
		{
			Dictionary<Stream, JObject> match;
			if (!_matchOf.TryGetValue(from, out match))
				return;
			_matchOf.Remove(from);
			match.Remove(from);
			foreach (Stream other in match.Keys)
				Send(other, protocol, body);
		}

		void Handle(Stream from, int protocol, JObject msg)
		{
			switch (protocol)
			{
				case EnterLobby:
					{
						int lobby = (int)msg["Lobby"] > 0 ? (int)msg["Lobby"] : FirstLobby;
						lock (_lobbyOf)
						{
							_lobbyOf[from] = lobby;
							_gameIdOf[from] = (string)msg["GameID"];
						}
						Send(from, EnterLobby, new JObject { ["Res"] = 0, ["Lobby"] = lobby });
					}
					break;
				case ChangeLobby:
					{
						int lobby = (int)msg["Lobby"];
						lock (_lobbyOf)
							_lobbyOf[from] = lobby;
						Send(from, ChangeLobby, new JObject { ["Res"] = ChangeDone, ["Lobby"] = lobby });
					}
					break;
				case Chat:
					{
						// What a player types goes out to the lobby as it was sent, under the type whose text the
						// client shows after the sender's name (lobby chat's text carries the name already).
						if ((int)msg["MsgType"] == NormalChat)
							msg["MsgType"] = SystemChat;
						List<Stream> lobby = new List<Stream>();
						lock (_lobbyOf)
							foreach (KeyValuePair<Stream, int> client in _lobbyOf)
								if (client.Value != 0 && client.Value == _lobbyOf[from])
									lobby.Add(client.Key);
						foreach (Stream to in lobby)
							Send(to, Chat, msg);
					}
					break;
				case ArenaEnter:
					lock (_lobbyOf)
					{
						Dictionary<Stream, JObject> match;
						if (!_matches.TryGetValue((string)msg["MatchID"] ?? "", out match) || match.Count == 2 || _matchOf.ContainsKey(from))
						{
							Send(from, ArenaEnterFail, "");
							break;
						}
						match[from] = msg;
						_matchOf[from] = match;
						if (match.Count < 2)
							break;
						foreach (Stream to in match.Keys)
							Send(to, ArenaPlayerIn, match.First(player => player.Key != to).Value);
						foreach (Stream to in match.Keys)
							Send(to, ArenaPlayReady, "");
					}
					break;
				case ArenaSync:
					lock (_lobbyOf)
					{
						Dictionary<Stream, JObject> match;
						if (_matchOf.TryGetValue(from, out match))
							foreach (Stream to in match.Keys)
								if (to != from || (int)msg["SyncType"] != OtherSync)
									Send(to, ArenaSync, msg);
					}
					break;
				case ArenaClose:
					lock (_lobbyOf)
						Leave(from, ArenaClose, "");
					break;
			}
		}

		static void Send(Stream to, int protocol, JObject msg)
		{
			Send(to, protocol, msg.ToString(Formatting.None));
		}

		/// <summary>A frame of the text given; an empty text goes as a header alone.</summary>
		static void Send(Stream to, int protocol, string text)
		{
			byte[] json = Encoding.UTF8.GetBytes(text);
			byte[] body = (json.Length > 0) ? LZ4.LZ4Codec.Encode(json, 0, json.Length) : json;
			byte[] frame = new byte[HeaderSize + body.Length];
			BitConverter.GetBytes(protocol).CopyTo(frame, 0);
			BitConverter.GetBytes((short)1).CopyTo(frame, 4);
			BitConverter.GetBytes(body.Length).CopyTo(frame, 8);
			BitConverter.GetBytes(json.Length).CopyTo(frame, 12);
			body.CopyTo(frame, HeaderSize);
			try
			{
				lock (to)
					to.Write(frame, 0, frame.Length);
			}
			catch (Exception)
			{
			}
		}

		public void Dispose()
		{
			_listener.Stop();
			lock (_lobbyOf)
				foreach (Stream stream in _lobbyOf.Keys)
					stream.Close();
		}
	}
}
