// Stand-in for the game's HTTP server: it answers the client's real network path with the project's offline server (HttpRequest_Dummy).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

		readonly HttpListener _listener = new HttpListener();
		readonly BlockingCollection<HttpListenerContext> _requests = new BlockingCollection<HttpListenerContext>();
		readonly HttpRequest_Dummy _offline = new HttpRequest_Dummy();
		readonly HttpHandler _state;

		/// <summary>
		/// port 0 takes any free port; Port tells which. state, when given, applies each answer to the server's own game
		/// state, as the client's handler does (the server as its own program); without it the client in the same
		/// process keeps the state that the offline server reads.
		/// </summary>
		public Server(int port, HttpHandler state = null)
		{
			if (port == 0)
			{
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
			}
			Port = port;
			_state = state;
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
			try
			{
				REQ_DATA req = JsonConvert.DeserializeObject<REQ_DATA>(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
				if (Enum.TryParse(name, out url) && req != null)
				{
					Log(name, "request", req.Data);
					_offline.Request(url, req, (answer, resType, responseTime) => res = answer);
					Apply(url, res);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(string.Format("GameHttpServer: {0} failed: {1}", name, e));
			}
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

		/// <summary>
		/// The server's own state takes the answer as the client does: the request, the answer unpacked from its ResData
		/// on a success, and the result code.
		/// </summary>
		void Apply(eHttpRequestUrl url, RES_BASE res)
		{
			if (_state == null || _offline.LastRequest == null)
				return;
			eResType resType = (res != null) ? res.ResType : eResType.ERROR_INTERNAL;
			object answer = null;
			if (resType == eResType.ERROR_SUCCESS && _offline.LastAnswer != null)
				answer = JsonConvert.DeserializeObject(HttpData.DecodingData(res.ResData), _offline.LastAnswer.GetType());
			try
			{
				_state.Handle(url, _offline.LastRequest, answer, resType);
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
	/// The stand-in as its own program: `GameHttpServer [port]` (default 8801). With no client beside it, it loads the
	/// tables itself (from Data beside the program) and keeps its own game state, then serves until it is stopped.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = (args.Length > 0) ? int.Parse(args[0]) : 8801;

			PlayerHost.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
			PlayerHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameHttpServer");
			GameObject root = new GameObject("GameGlobal");
			root.AddComponent<GameServer>();
			root.AddComponent<TimeEventTimer>();
			BundleManager bundles = root.AddComponent<BundleManager>();
			bundles._bundleLoader = root.AddComponent<BundleLoader>();
			bundles._bundleLoader._bundleTableLocal = Resources.Load("BundleTable", typeof(TextAsset)) as TextAsset;
			bundles._atlasMatTable = ScriptableObject.CreateInstance<AtlasMaterialTable>();
			DbManager db = root.AddComponent<DbManager>();
			BundleManager._instance = bundles;
			DbManager._instance = db;
			bundles.Init(string.Empty);
			// The bundle files are read in the background, so frames run until they are in.
			Stopwatch wait = Stopwatch.StartNew();
			while (!bundles._bundleLoader._allBundleLoaded && wait.Elapsed.TotalSeconds < 10)
				PlayerHost.Step();
			db.Init();
			// The game information that the client's global initialise step loads from the tables.
			GameInfo game = ns.Single<GameInfo>.Instance;
			game.HeroInven.Load();
			game.Conquest.Load();
			game.Shop.Load(ServiceInfo.Market);
			game.ShopPackage.Load(ServiceInfo.Market);
			game.LevelUpPackage.Load(ServiceInfo.Market);
			game.Adventure.Load();
			game.Skill.Load();
			game.Arena.Load();

			using (Server server = new Server(port, new HttpHandler()))
			{
				Console.WriteLine("GameHttpServer: listening on " + server.Url);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
