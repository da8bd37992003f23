// Stand-in for the game's lobby/chat TCP server: it enters lobbies, answers lobby changes and relays chat within a lobby.
using System;
using System.Collections.Generic;
using System.IO;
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
	/// packet, a short, LZ4 body size, plain body size) and an LZ4 block of UTF-8 JSON. Runs until Dispose.
	/// </summary>
	public sealed class Server : IDisposable
	{
		const int HeaderSize = 16;
		const int Chat = 9950, EnterLobby = 9951, ChangeLobby = 9952;
		const int NormalChat = 0, SystemChat = 7;
		const int FirstLobby = 1, ChangeDone = 0;

		readonly TcpListener _listener;
		readonly Dictionary<Stream, int> _lobbyOf = new Dictionary<Stream, int>();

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
					if (BitConverter.ToInt16(header, 4) != 1 || size == 0)
						continue;
					byte[] json = LZ4.LZ4Codec.Decode(body, 0, size, BitConverter.ToInt32(header, 12));
					Handle(stream, BitConverter.ToInt32(header, 0), JObject.Parse(Encoding.UTF8.GetString(json)));
				}
			}
			catch (Exception)
			{
			}
			lock (_lobbyOf)
				_lobbyOf.Remove(stream);
			client.Close();
		}

		void Handle(Stream from, int protocol, JObject msg)
		{
			switch (protocol)
			{
				case EnterLobby:
					{
						int lobby = (int)msg["Lobby"] > 0 ? (int)msg["Lobby"] : FirstLobby;
						lock (_lobbyOf)
							_lobbyOf[from] = lobby;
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
			}
		}

		static void Send(Stream to, int protocol, JObject msg)
		{
			byte[] json = Encoding.UTF8.GetBytes(msg.ToString(Formatting.None));
			byte[] body = LZ4.LZ4Codec.Encode(json, 0, json.Length);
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
