// Stand-in for the game server: the host API, the HTTP side (server list, stats, config cache) and the TCP side (framed JSON commands), loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
	public partial class Server : IDisposable
	{
		public int MinClient = 100;
		public int CacheVersion = 3;
		public readonly List<string> Stats = new List<string>();
		public readonly List<string> Received = new List<string>();

		readonly int httpPort, gamePort;
		readonly object gate = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly JsonData cache;
		readonly List<TcpListener> listeners = new List<TcpListener>();
		readonly List<TcpClient> clients = new List<TcpClient>();
		HttpListener http;
		volatile bool stopped;
		int nextUid = 10001;

		public Server(int httpPort, int gamePort)
		{
			this.httpPort = httpPort;
			this.gamePort = gamePort;
			cache = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "cache.json")));
			startTime = Now();
		}

		public void Start()
		{
			http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
			http.Start();
			Run(() => { while (!stopped) { HttpListenerContext c = http.GetContext(); Task.Run(() => Serve(c)); } });
			foreach (string[] z in Zones().Where(z => z[1] != "3"))
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, int.Parse(z[5]));
				l.Start();
				listeners.Add(l);
				string zone = z[0];
				Run(() => { while (!stopped) { TcpClient c = l.AcceptTcpClient(); lock (clients) clients.Add(c); Run(() => Talk(c, zone)); } });
			}
		}

		public void Dispose()
		{
			stopped = true;
			try { http?.Close(); } catch (Exception) { }
			foreach (TcpListener l in listeners) l.Stop();
			lock (clients) { foreach (TcpClient c in clients) c.Close(); clients.Clear(); }
		}

		public void CreateRole(string userName)
		{
			lock (gate)
			{
				Account a = Acc(userName, true);
				if (a.role == null) a.role = new Role(userName);
			}
		}

		public Account Get(string userName) { lock (gate) return Acc(userName, false); }

		// The account of a name, made on first use when create is set; uid "10001", "10002", ...
		Account Acc(string name, bool create)
		{
			if (accounts.TryGetValue(name ?? "", out Account a) || !create) return a;
			string uid = (nextUid++).ToString();
			return accounts[name] = new Account { name = name, uid = uid, inviteCode = "INV" + uid };
		}

		static void Run(Action body)
		{
			new Thread(() => { try { body(); } catch (Exception) { } }) { IsBackground = true }.Start();
		}

		static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		// id, open, status, title, tips, port; zone 3 is the newest and comes last.
		List<string[]> Zones()
		{
			return new List<string[]> {
				new[] { "1", "3", "1", "Zone 1", "Down for maintenance", (gamePort + 2).ToString() },
				new[] { "2", "2", "3", "Zone 2", "", gamePort.ToString() },
				new[] { "3", "2", "2", "Zone 3", "", (gamePort + 1).ToString() } };
		}

		JsonData ZoneJson(string[] z, string pf, int time)
		{
			return Js.Obj("id", z[0], "pf", pf, "open", z[1], "status", z[2], "pay_status", "1", "title", z[3], "short", "S" + z[0],
				"server", "127.0.0.1:" + z[5], "pay", "1", "tips", z[4], "time", time, "date", "2020-01-01");
		}

		// ---- HTTP ----
		void Serve(HttpListenerContext ctx)
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			string[] seg = path.Trim('/').Split('/');
			byte[] body = null;
			int status = 200;
			try
			{
				if (path.StartsWith("/Tool_Version/getServers/"))
					body = ServerList(seg);
				else if (path.StartsWith("/Tool_Version/loginServer/") || path.StartsWith("/Tool_Stat/up/"))
				{
					lock (Stats) Stats.Add(path);
					body = Encoding.UTF8.GetBytes("ok");
				}
				else if (seg.Length == 3 && seg[0] == "cache" && seg[2].EndsWith(".json") && cache.ContainsKey(seg[2].Substring(0, seg[2].Length - 5)))
					body = Encoding.UTF8.GetBytes(cache[seg[2].Substring(0, seg[2].Length - 5)].ToJson());
				else status = 404;
			}
			catch (Exception) { status = 500; }
			try
			{
				ctx.Response.StatusCode = status;
				body = body ?? Encoding.UTF8.GetBytes(status == 404 ? "not found" : "error");
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		// /Tool_Version/getServers/pf/<channel>/name/<name>/g/1 -> zlib of {qq, vip, list, self}
		byte[] ServerList(string[] seg)
		{
			Dictionary<string, string> arg = new Dictionary<string, string>();
			for (int i = 2; i + 1 < seg.Length; i += 2) arg[seg[i]] = seg[i + 1];
			string pf = arg.GetValueOrDefault("pf", ""), name = arg.GetValueOrDefault("name", "");
			JsonData list = Js.Obj(), self = Js.Obj();
			lock (gate)
			{
				Account a = Acc(name, false);
				foreach (string[] z in Zones())
				{
					list[z[0]] = ZoneJson(z, pf, 0);
					if (a != null && a.zones.TryGetValue(z[0], out int t)) self[z[0]] = ZoneJson(z, pf, t);
				}
			}
			JsonData res = Js.Obj("qq", "QQ group 10001", "vip", "0", "list", list);
			if (self.Count > 0) res["self"] = self;
			MemoryStream ms = new MemoryStream();
			using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
			{
				byte[] raw = Encoding.UTF8.GetBytes(res.ToJson());
				z.Write(raw, 0, raw.Length);
			}
			return ms.ToArray();
		}

		// ---- TCP: 4-byte big-endian length + UTF-8 JSON, one reply per request, in order ----
		class Conn { public string zone, user; }

		void Talk(TcpClient c, string zone)
		{
			Conn conn = new Conn { zone = zone };
			try
			{
				NetworkStream s = c.GetStream();
				byte[] head = new byte[4];
				while (!stopped)
				{
					s.ReadExactly(head, 0, 4);
					int n = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
					if (n < 0 || n > 1 << 20) break;
					byte[] buf = new byte[n];
					s.ReadExactly(buf, 0, n);
					byte[] reply = Encoding.UTF8.GetBytes(Request(Encoding.UTF8.GetString(buf), conn).ToJson());
					byte[] frame = new byte[4 + reply.Length];
					frame[0] = (byte)(reply.Length >> 24); frame[1] = (byte)(reply.Length >> 16); frame[2] = (byte)(reply.Length >> 8); frame[3] = (byte)reply.Length;
					reply.CopyTo(frame, 4);
					s.Write(frame, 0, frame.Length);
				}
			}
			catch (Exception) { }
			lock (clients) clients.Remove(c);
			c.Close();
		}

		JsonData Request(string text, Conn conn)
		{
			string cmd = "";
			try
			{
				JsonData msg = JsonMapper.ToObject(text);
				cmd = Js.Str(msg, "cmd");
				JsonData data = Js.Has(msg, "data") ? msg["data"] : null;
				lock (Received) Received.Add(cmd + " " + (data == null ? "null" : data.ToJson()));
				JsonData reply;
				lock (gate) reply = Command(cmd, data, conn);
				return Js.Obj("cmd", cmd, "data", reply);
			}
			catch (Refused r) { return Js.Obj("cmd", cmd, "error", r.Code); }
			catch (Exception) { return Js.Obj("cmd", cmd, "error", BadRequest); }
		}
	}
}
