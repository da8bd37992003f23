// Stand-in for the game's HTTP server: it answers the client's real network path with the project's offline server (HttpRequest_Dummy).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using eNetData.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace GameHttpServer
{
	/// <summary>
	/// Listens on 127.0.0.1 for the client's POSTs to /{url name}. The body is the client's REQ_DATA ({"Data": the packed
	/// request}); one worker thread hands the requests, in arrival order, to the offline server and writes the RES_BASE it
	/// answers as JSON, its ResData packed. A request with no answer gets ERROR_INTERNAL, which the client shows as an
	/// internal server error and goes on. Each packed request and answer is logged with its url, its size and whether its
	/// body went LZ4 compressed. Runs until Dispose.
	/// </summary>
	public sealed class Server : IDisposable
	{
		const int HeaderSize = 12;

		/// <summary>The game state that the offline server and the handler read (GameInfo's single instance).</summary>
		static readonly FieldInfo GameState = typeof(ns.Single<GameInfo>).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);

		/// <summary>A signed-in account's offline server and game state, kept by the client's handler.</summary>
		sealed class Account
		{
			public readonly HttpRequest_Dummy Offline = new HttpRequest_Dummy();
			public readonly HttpHandler State = new HttpHandler();
			public GameInfo Game;
		}

		readonly HttpListener _listener = new HttpListener();
		readonly BlockingCollection<HttpListenerContext> _requests = new BlockingCollection<HttpListenerContext>();
		readonly HttpRequest_Dummy _offline = new HttpRequest_Dummy();
		readonly Action<GameInfo> _newAccount;
		readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
		readonly string _dataPath = PlayerHost.PersistentDataPath;

		/// <summary>
		/// port 0 takes any free port; Port tells which. newAccount, when given, makes each signed-in account (the id
		/// that its requests carry first, which its GameID is too) an offline server and a game state of its own, which
		/// newAccount loads, kept in a data folder of its own; each answer applies to the account's state as the client's
		/// handler does (the server as its own program), and the process's own state and folder are back after it.
		/// Without it the client in the same process keeps the state that the offline server reads.
		/// </summary>
		public Server(int port, Action<GameInfo> newAccount = null)
		{
			if (port == 0)
			{
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
			}
			Port = port;
			_newAccount = newAccount;
			CNLib.AES128.Init();
			_offline.Initialize(null);
			_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			_listener.Start();
			new Thread(Work) { IsBackground = true, Name = "GameHttpServer" }.Start();
			Task.Run(Accept);
		}

		public int Port { get; private set; }

		/// <summary>The address the client's game server setting takes.</summary>
		public string Url { get { return string.Format("http://127.0.0.1:{0}", Port); } }

		async Task Accept()
		{
			while (true)
			{
				try
				{
					_requests.Add(await _listener.GetContextAsync());
				}
				catch (Exception)
				{
					return;
				}
			}
		}

		void Work()
		{
			foreach (HttpListenerContext context in _requests.GetConsumingEnumerable())
				Answer(context);
		}

		void Answer(HttpListenerContext context)
		{
			string name = context.Request.Url.AbsolutePath.Trim('/');
			RES_BASE res = null;
			eHttpRequestUrl url;
			object game = GameState.GetValue(null);
			string dataPath = PlayerHost.PersistentDataPath;
			try
			{
				REQ_DATA req = JsonConvert.DeserializeObject<REQ_DATA>(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
				if (Enum.TryParse(name, out url) && req != null)
				{
					Log(name, "request", req.Data);
					Account account = AccountOf(req);
					HttpRequest_Dummy offline = (account != null) ? account.Offline : _offline;
					offline.Request(url, req, (answer, resType, responseTime) => res = answer);
					if (account != null)
						Apply(account, url, res);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(string.Format("GameHttpServer: {0} failed: {1}", name, e));
			}
			GameState.SetValue(null, game);
			PlayerHost.PersistentDataPath = dataPath;
			if (res == null)
			{
				res = new RES_BASE { ResType = eResType.ERROR_INTERNAL };
				Console.WriteLine(string.Format("GameHttpServer: {0} has no answer: {1}", name, res.ResType));
			}
			else
				Log(name, "answer", res.ResData);
			byte[] body = HttpData.ToArray(res);
			try
			{
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>The keys that every request carries.</summary>
		sealed class Keys : REQ_BASE
		{
		}

		/// <summary>
		/// The account that the request is of, made on its first request, with its game state and data folder current;
		/// null without accounts of the server's own.
		/// </summary>
		Account AccountOf(REQ_DATA req)
		{
			if (_newAccount == null)
				return null;
			string id = HttpData.Unpack<Keys>(req.Data).KeyValue1 ?? string.Empty;
			Account account;
			if (!_accounts.TryGetValue(id, out account))
			{
				account = _accounts[id] = new Account();
				account.Offline.Initialize(null);
				GameState.SetValue(null, null);
				account.Game = ns.Single<GameInfo>.Instance;
				_newAccount(account.Game);
			}
			GameState.SetValue(null, account.Game);
			PlayerHost.PersistentDataPath = Path.Combine(_dataPath, id);
			return account;
		}

		/// <summary>
		/// The account's state takes the answer as the client does: the request, the answer unpacked from its ResData
		/// on a success, and the result code.
		/// </summary>
		void Apply(Account account, eHttpRequestUrl url, RES_BASE res)
		{
			if (account.Offline.LastRequest == null)
				return;
			eResType resType = (res != null) ? res.ResType : eResType.ERROR_INTERNAL;
			object answer = null;
			if (resType == eResType.ERROR_SUCCESS && account.Offline.LastAnswer != null)
				answer = JsonConvert.DeserializeObject(HttpData.DecodingData(res.ResData), account.Offline.LastAnswer.GetType());
			try
			{
				account.State.Handle(url, account.Offline.LastRequest, answer, resType);
			}
			catch (Exception e)
			{
				// A handler that goes on to the client's interface finds none here; the state it changed before stays.
				Console.WriteLine(string.Format("GameHttpServer: {0} applied up to {1}", url, e.Message));
			}
		}

		/// <summary>A packet's size and its body: 12-byte header (body size, then the plain size when LZ4 packed) and body.</summary>
		static void Log(string url, string what, string packed)
		{
			byte[] packet = null;
			try
			{
				packet = string.IsNullOrEmpty(packed) ? null : CNLib.AES128.DecryptByte(packed);
			}
			catch (Exception)
			{
			}
			string body = "not packed";
			if (packet != null && packet.Length >= HeaderSize)
			{
				int stored = BitConverter.ToInt32(packet, 4), plain = BitConverter.ToInt32(packet, 8);
				body = (plain > 0) ? string.Format("body {0} bytes, LZ4 to {1}", plain, stored) : string.Format("body {0} bytes, plain", stored);
			}
			Console.WriteLine(string.Format("GameHttpServer: {0} {1} {2} bytes packed, {3}", url, what, (packed ?? "").Length, body));
		}

		public void Dispose()
		{
			_listener.Close();
			_requests.CompleteAdding();
		}
	}

	/// <summary>
	/// The stand-in as its own program: `GameHttpServer [port] [lobby port]` (default 8801, and any free port). With no
	/// client beside it, it loads the tables itself (from Data beside the program) and keeps each account's game state,
	/// then serves until it is stopped. The lobby server runs beside it: the offline server hands its address out at
	/// login and tells it the players who ask for an arena match. The accounts share the guilds that they make.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = (args.Length > 0) ? int.Parse(args[0]) : 8801;
			int lobbyPort = (args.Length > 1) ? int.Parse(args[1]) : 0;

			PlayerHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameHttpServer");
			// The managers as the Player's GameGlobal holds them (the bundle manager's loader filled in); the host's
			// data folder is the Data beside the program.
			GameObject root = new GameObject("GameGlobal");
			root.AddComponent<GameServer>();
			root.AddComponent<TimeEventTimer>();
			BundleManager bundles = PlayerHost.AddFilled<BundleManager>(root);
			bundles._bundleLoader._bundleTableLocal = Resources.Load<TextAsset>("BundleTable");
			bundles._atlasMatTable = ScriptableObject.CreateInstance<AtlasMaterialTable>();
			DbManager db = PlayerHost.AddFilled<DbManager>(root);
			bundles.Init(string.Empty);
			// The bundle files are read in the background, so frames run until they are in.
			Stopwatch wait = Stopwatch.StartNew();
			while (!bundles._bundleLoader._allBundleLoaded && wait.Elapsed.TotalSeconds < 10)
				PlayerHost.Step();
			db.Init();

			using (LobbyServer.Server lobby = new LobbyServer.Server(lobbyPort))
			using (Server server = new Server(port, LoadGame))
			{
				HttpRequest_Dummy.TcpServerSetting = "127.0.0.1:" + lobby.Port;
				HttpRequest_Dummy.ArenaMatchSetting = lobby.Match;
				HttpRequest_Dummy.GuildsSetting = new Dictionary<string, MyGuildData>();
				Console.WriteLine("GameHttpServer: listening on " + server.Url + ", lobby server on " + HttpRequest_Dummy.TcpServerSetting);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}

		/// <summary>The game information that the client's global initialise step loads from the tables.</summary>
		static void LoadGame(GameInfo game)
		{
			game.HeroInven.Load();
			game.Conquest.Load();
			game.Shop.Load(ServiceInfo.Market);
			game.ShopPackage.Load(ServiceInfo.Market);
			game.LevelUpPackage.Load(ServiceInfo.Market);
			game.Adventure.Load();
			game.Skill.Load();
			game.Arena.Load();
		}
	}
}
