// Stand-in for the Unity engine's player loop (host side): scenes, prefabs, frames, lifecycle, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace EngineHost
{
	public static class Engine
	{
		class Inv { public MonoBehaviour m; public string n; public double t; public float r; public bool rep, x; public long q; }
		class Cr { public MonoBehaviour m; public Stack<IEnumerator> s = new Stack<IEnumerator>(); public int k; public double t; public long f, q; public bool x; }
		const double E = 1e-5;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<UObject> doomed = new List<UObject>();
		static readonly List<Inv> invs = new List<Inv>();
		static readonly List<Cr> cos = new List<Cr>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
		internal static readonly HashSet<string> gui = new HashSet<string>();
		static readonly Dictionary<(Type, string), MethodInfo> mc = new Dictionary<(Type, string), MethodInfo>();
		internal static string next;
		internal static int building;
		internal static double time;
		internal static float dt;
		static long frame, seq;

		public static event Action OnReset;
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string ActiveScene { get; private set; }
		public static List<string> Log { get; } = new List<string>();
		public static List<GameObject> Roots => roots.FindAll(g => g);
		public static int Seed { set => UnityEngine.Random.r = new System.Random(value); }

		public static void Reset()
		{
			// objects that an OnDisable or OnDestroy creates while everything goes are destroyed too
			while (roots.Count > 0) foreach (var g in roots.ToArray()) Kill(g); doomed.Clear(); invs.Clear(); cos.Clear(); scenes.Clear(); prefabs.Clear(); made.Clear();
			texts.Clear(); ops.Clear(); gui.Clear(); Log.Clear(); PlayerPrefs.d.Clear(); Movies.Played.Clear();
			next = ActiveScene = null; time = dt = 0; frame = 0; building = 0;
			GUIUtility.systemCopyBuffer = ""; Seed = 1; App.Def();
			OnReset?.Invoke();
		}
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; made.Remove(path); }
		public static void RegisterText(string path, string text) => texts[path] = text;
		public static void LoadScene(string name) { Has(name); Load(name); }

		public static GameObject Find(string path)
		{
			int i = path.IndexOf('/');
			var r = roots.Find(g => g && g.name == (i < 0 ? path : path.Substring(0, i)));
			return r is null || i < 0 ? r : r.tr.Find(path.Substring(i + 1))?.go;
		}

		// frames of engine time; each also lets 1 ms of real time pass so that network replies can arrive
		public static void Run(float seconds, float dt = 0.02f) { for (double s = 0; s < seconds - E; s += dt) { Step(dt); Thread.Sleep(1); } }
		public static bool RunUntil(Func<bool> done, float maxSeconds = 60, float dt = 0.02f)
		{
			for (double s = 0; !done(); s += dt)
			{
				if (s >= maxSeconds - E) return false;
				Step(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		public static void Step(float dt = 0.02f)
		{
			frame++; time += dt; Engine.dt = dt;
			foreach (var m in Live()) if (m.en && !m.started) { m.started = true; if (Call(m, "Start") is IEnumerator e) Co(m, e); }
			foreach (var m in Live()) if (m.en && m.started) Call(m, "Update");
			// due Invokes and waiting coroutines share one schedule: by due time, then by the order they were scheduled
			var due = new List<(double t, long q, object o)>();
			foreach (var v in invs) if (!v.x && v.t <= time + E) due.Add((v.t, v.q, v));
			foreach (var c in cos) if (!c.x && c.k < 2 && c.f < frame && (c.k == 0 || c.t <= time + E)) due.Add((c.k == 0 ? 0 : c.t, c.q, c));
			due.Sort((a, b) => a.t != b.t ? a.t.CompareTo(b.t) : a.q.CompareTo(b.q));
			foreach (var d in due)
				if (d.o is Inv v)
				{
					if (v.x) continue;
					if (!v.m) { v.x = true; continue; }
					if (v.rep) { v.t += v.r; v.q = ++seq; } else v.x = true;
					Call(v.m, v.n);
				}
				else if (!((Cr)d.o).x) Run((Cr)d.o);
			invs.RemoveAll(v => v.x);
			foreach (var m in Live()) if (m.en) Call(m, "OnGUI");
			gui.Clear();
			foreach (var c in cos.ToArray()) if (!c.x && c.k == 2) Run(c);
			cos.RemoveAll(c => c.x);
			while (doomed.Count > 0) { var a = doomed.ToArray(); doomed.Clear(); foreach (var o in a) Kill(o); }
			foreach (var op in ops.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.allowSceneActivation && op.progress >= 0.9f) { ops.Remove(op); Load(op.s); op.progress = 1; op.isDone = true; }
			}
			if (next != null) { var s = next; next = null; Load(s); }
		}

		internal static void Has(string s) { if (!scenes.ContainsKey(s)) throw new ArgumentException("Scene '" + s + "' is not registered"); }
		static void Load(string s)
		{
			Has(s);
			foreach (var g in roots.ToArray()) if (!g.ddol) Kill(g);
			ActiveScene = s;
			Build(() => { scenes[s](); return null; });
		}
		internal static GameObject Build(Func<GameObject> b)
		{
			GameObject g;
			building++;
			try { g = b(); } finally { building--; }
			if (g is not null) { roots.Remove(g); g.asset = true; }
			if (building == 0) foreach (var r in roots.ToArray()) Sync(r);
			return g;
		}

		static List<MonoBehaviour> Live()
		{
			var l = new List<MonoBehaviour>();
			void W(GameObject g) { if (!g.act) return; foreach (var c in g.comps) if (c is MonoBehaviour m && m.en) l.Add(m); foreach (var k in g.tr.kids) W(k.go); }
			foreach (var g in roots.ToArray()) W(g);
			return l;
		}
		internal static List<Component> All(bool active)
		{
			var l = new List<Component>();
			void W(GameObject g) { if (active && !g.act) return; l.AddRange(g.comps); foreach (var k in g.tr.kids) W(k.go); }
			foreach (var g in roots.ToArray()) W(g);
			return l;
		}

		internal static object Call(object o, string n, params object[] a)
		{
			var t = o.GetType();
			if (!mc.TryGetValue((t, n), out var mi))
			{
				var ps = Array.ConvertAll(a, x => x.GetType());
				for (var b = t; b != null && mi == null; b = b.BaseType)
					mi = b.GetMethod(n, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, ps, null);
				mc[(t, n)] = mi;
			}
			try { return mi?.Invoke(o, a); }
			catch (TargetInvocationException e) { Err(e.InnerException); return null; }
		}
		static void Err(Exception e) { Console.Error.WriteLine(e); Log.Add(e.GetType().Name + ": " + e.Message); }

		internal static void Up(MonoBehaviour m)
		{
			if (m.dead) return;
			var g = m.go;
			bool a = g.activeInHierarchy;
			if (a && !m.awoken && building == 0) { m.awoken = true; Call(m, "Awake"); a = g.activeInHierarchy && !m.dead; }
			bool w = a && m.awoken && m.e;
			if (w != m.en) { m.en = w; Call(m, w ? "OnEnable" : "OnDisable"); }
			if (!a) Stop(m);
		}
		internal static void Sync(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Up(m);
			foreach (var k in g.tr.kids.ToArray()) Sync(k.go);
		}
		static void Stop(MonoBehaviour m)
		{
			foreach (var c in cos) if (ReferenceEquals(c.m, m)) c.x = true;
			foreach (var v in invs) if (ReferenceEquals(v.m, m) && m.dead) v.x = true;
		}

		internal static void Kill(UObject o)
		{
			if (!o || o is Transform) return;
			if (o is Component c)
			{
				if (c is MonoBehaviour m) { Off(m, true); Off(m, false); }
				c.go.comps.Remove(c); Dead(c);
				return;
			}
			if (!(o is GameObject g)) { o.dead = true; return; }
			var l = new List<GameObject>();
			void W(GameObject x) { l.Add(x); foreach (var k in x.tr.kids) W(k.go); }
			W(g);
			foreach (var x in l) foreach (var k in x.comps.ToArray()) if (k is MonoBehaviour m) Off(m, true);
			foreach (var x in l) foreach (var k in x.comps.ToArray()) if (k is MonoBehaviour m) Off(m, false);
			if (g.tr.p is null) roots.Remove(g); else g.tr.p.kids.Remove(g.tr);
			foreach (var x in l) { x.dead = x.tr.dead = true; foreach (var k in x.comps) Dead(k); }
		}
		static void Off(MonoBehaviour m, bool dis)
		{
			if (dis && m.en) { m.en = false; Call(m, "OnDisable"); }
			if (!dis && m.awoken) { m.awoken = false; Call(m, "OnDestroy"); }
		}
		static void Dead(Component c) { c.dead = true; if (c is MonoBehaviour m) Stop(m); }

		internal static GameObject Clone(GameObject s, Transform parent, out Dictionary<UObject, UObject> map)
		{
			var m = map = new Dictionary<UObject, UObject>();
			GameObject C(GameObject x)
			{
				var g = new GameObject(x.name, false) { act = x.act };
				m[x] = g; m[x.tr] = g.tr;
				g.tr.localPosition = x.tr.localPosition; g.tr.localScale = x.tr.localScale;
				foreach (var c in x.comps) { var n = (Component)Activator.CreateInstance(c.GetType(), true); n.go = g; g.comps.Add(n); m[c] = n; }
				foreach (var k in x.tr.kids) { var kc = C(k.go); kc.tr.p = g.tr; g.tr.kids.Add(kc.tr); }
				return g;
			}
			var r = C(s);
			object V(object v) => v is UObject o && m.TryGetValue(o, out var n) ? n : v;
			foreach (var kv in m)
			{
				if (!(kv.Key is Component a) || a is Transform) continue;
				var d = kv.Value;
				if (a is Behaviour b) ((Behaviour)d).e = b.e;
				for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
						var v = f.GetValue(a);
						if (Ok(ft)) f.SetValue(d, V(v));
						else if (et != null && Ok(et))
						{
							if (v is Array av) { var n = Array.CreateInstance(et, av.Length); for (int i = 0; i < av.Length; i++) n.SetValue(V(av.GetValue(i)), i); f.SetValue(d, n); }
							else if (v is IList lv) { var n = (IList)Activator.CreateInstance(ft); foreach (var x in lv) n.Add(V(x)); f.SetValue(d, n); }
							else f.SetValue(d, null);
						}
					}
			}
			if (parent is null) roots.Add(r); else { r.tr.p = parent; parent.kids.Add(r.tr); }
			if (building == 0) Sync(r);
			return r;
		}
		static bool Ok(Type t) => t.IsValueType || t == typeof(string) || typeof(UObject).IsAssignableFrom(t);

		internal static void AddInvoke(MonoBehaviour m, string n, float t, float r, bool rep) => invs.Add(new Inv { m = m, n = n, t = time + t, r = r, rep = rep, q = ++seq });
		internal static void Cancel(MonoBehaviour m, string n)
		{
			foreach (var v in invs) if (ReferenceEquals(v.m, m) && (n == null || v.n == n)) v.x = true;
			invs.RemoveAll(v => v.x);
		}
		internal static void Co(MonoBehaviour m, IEnumerator e)
		{
			var c = new Cr { m = m };
			c.s.Push(e);
			cos.Add(c);
			Run(c);
		}
		static void Run(Cr c)
		{
			while (!c.x)
			{
				if (!c.m) { c.x = true; return; }
				var e = c.s.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Err(ex); c.x = true; return; }
				if (!more) { c.s.Pop(); c.x = c.s.Count == 0; continue; }
				var y = e.Current;
				if (y is IEnumerator n) { c.s.Push(n); continue; }
				c.f = frame; c.q = ++seq;
				c.k = y is WaitForEndOfFrame ? 2 : y is WaitForSeconds w ? 1 : 0;
				if (y is WaitForSeconds ws) c.t = time + ws.s;
				return;
			}
		}
	}

	public static class App
	{
		public static string bundleIdentifier { get; set; }
		public static string version { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static string persistentDataPath { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		static App() => Def();
		internal static void Def()
		{
			bundleIdentifier = "com.example.game"; version = "1.100.0"; platform = RuntimePlatform.Android;
			persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Movies { public static List<(string path, FullScreenMovieControlMode mode)> Played { get; } = new List<(string, FullScreenMovieControlMode)>(); }
}
