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
		class ScheduledInvoke { public MonoBehaviour script; public string method; public double due; public float rate; public bool repeating, done; public long order; }
		enum Wait { NextFrame, Seconds, EndOfFrame }
		// stack: a yielded IEnumerator runs nested on top of the one that yielded it
		class Routine { public MonoBehaviour script; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public Wait wait; public double due; public long yieldFrame, order; public bool done; }
		const double Epsilon = 1e-5;
		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<UObject> doomed = new List<UObject>();
		static readonly List<ScheduledInvoke> invokes = new List<ScheduledInvoke>();
		static readonly List<Routine> coroutines = new List<Routine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		internal static readonly HashSet<string> guiClicks = new HashSet<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static string nextScene;
		internal static int building;
		internal static double time;
		internal static float deltaTime;
		internal static long frame;
		static long lastOrder;

		public static event Action OnReset;
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string ActiveScene { get; private set; }
		public static List<string> Log { get; } = new List<string>();
		public static List<GameObject> Roots => roots.FindAll(root => root);
		public static int Seed { set => UnityEngine.Random.generator = new System.Random(value); }

		public static void Reset()
		{
			// objects that an OnDisable or OnDestroy creates while everything goes are destroyed too
			while (roots.Count > 0) foreach (var root in roots.ToArray()) DestroyNow(root);
			doomed.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear(); prefabs.Clear(); builtPrefabs.Clear();
			texts.Clear(); sceneLoads.Clear(); guiClicks.Clear(); Log.Clear(); PlayerPrefs.values.Clear(); Movies.Played.Clear();
			nextScene = ActiveScene = null; time = deltaTime = 0; frame = 0; building = 0;
			GUIUtility.systemCopyBuffer = ""; Seed = 1; App.SetDefaults();
			OnReset?.Invoke();
		}
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; builtPrefabs.Remove(path); }
		public static void RegisterText(string path, string text) => texts[path] = text;
		public static void LoadScene(string name) { RequireScene(name); Load(name); }

		public static GameObject Find(string path)
		{
			int slash = path.IndexOf('/');
			var rootName = slash < 0 ? path : path.Substring(0, slash);
			var root = roots.Find(candidate => candidate && candidate.name == rootName);
			return root is null || slash < 0 ? root : root.transform.Find(path.Substring(slash + 1))?.owner;
		}

		// frames of engine time; each also lets 1 ms of real time pass so that network replies can arrive
		public static void Run(float seconds, float dt = 0.02f) { for (double elapsed = 0; elapsed < seconds - Epsilon; elapsed += dt) { Step(dt); Thread.Sleep(1); } }
		public static bool RunUntil(Func<bool> done, float maxSeconds = 60, float dt = 0.02f)
		{
			for (double elapsed = 0; !done(); elapsed += dt)
			{
				if (elapsed >= maxSeconds - Epsilon) return false;
				Step(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>
		/// Unlike Unity's player loop, a frame here never calls FixedUpdate or LateUpdate.
		/// </summary>
		public static void Step(float dt = 0.02f)
		{
			frame++; time += dt; deltaTime = dt;
			foreach (var script in LiveScripts())
				if (script.live && !script.started) { script.started = true; if (Call(script, "Start") is IEnumerator iterator) StartCoroutine(script, iterator); }
			foreach (var script in LiveScripts()) if (script.live && script.started) Call(script, "Update");
			// due Invokes and waiting coroutines share one schedule: by due time, then by the order they were scheduled
			var ready = new List<(double due, long order, object item)>();
			foreach (var invoke in invokes) if (!invoke.done && invoke.due <= time + Epsilon) ready.Add((invoke.due, invoke.order, invoke));
			foreach (var routine in coroutines)
				if (!routine.done && routine.wait != Wait.EndOfFrame && routine.yieldFrame < frame && (routine.wait == Wait.NextFrame || routine.due <= time + Epsilon))
					ready.Add((routine.wait == Wait.NextFrame ? 0 : routine.due, routine.order, routine));
			ready.Sort((first, second) => first.due != second.due ? first.due.CompareTo(second.due) : first.order.CompareTo(second.order));
			foreach (var entry in ready)
				if (entry.item is ScheduledInvoke invoke)
				{
					if (invoke.done) continue;
					if (!invoke.script) { invoke.done = true; continue; }
					if (invoke.repeating) { invoke.due += invoke.rate; invoke.order = ++lastOrder; } else invoke.done = true;
					Call(invoke.script, invoke.method);
				}
				else if (!((Routine)entry.item).done) Resume((Routine)entry.item);
			invokes.RemoveAll(invoke => invoke.done);
			// OnGUI runs once a frame here, while Unity calls it once for each GUI event, so at
			// least twice a frame.
			foreach (var script in LiveScripts()) if (script.live) Call(script, "OnGUI");
			guiClicks.Clear();
			foreach (var routine in coroutines.ToArray()) if (!routine.done && routine.wait == Wait.EndOfFrame) Resume(routine);
			coroutines.RemoveAll(routine => routine.done);
			while (doomed.Count > 0) { var batch = doomed.ToArray(); doomed.Clear(); foreach (var obj in batch) DestroyNow(obj); }
			foreach (var load in sceneLoads.ToArray())
			{
				load.progress = Math.Min(0.9f, load.progress + 0.3f);
				if (load.allowSceneActivation && load.progress >= 0.9f) { sceneLoads.Remove(load); Load(load.sceneName); load.progress = 1; load.isDone = true; }
			}
			if (nextScene != null) { var scene = nextScene; nextScene = null; Load(scene); }
		}

		internal static void RequireScene(string scene) { if (!scenes.ContainsKey(scene)) throw new ArgumentException("Scene '" + scene + "' is not registered"); }
		static void Load(string scene)
		{
			RequireScene(scene);
			foreach (var root in roots.ToArray()) if (!root.keptOnLoad) DestroyNow(root);
			ActiveScene = scene;
			Build(() => { scenes[scene](); return null; });
		}
		internal static GameObject Build(Func<GameObject> build)
		{
			GameObject built;
			building++;
			try { built = build(); } finally { building--; }
			if (built is not null) { roots.Remove(built); built.asset = true; }
			if (building == 0) foreach (var root in roots.ToArray()) SyncTree(root);
			return built;
		}

		static List<MonoBehaviour> LiveScripts() => AllComponents(true).ConvertAll(component => component as MonoBehaviour).FindAll(script => script is not null && script.live);
		internal static List<Component> AllComponents(bool activeOnly)
		{
			var list = new List<Component>();
			void Walk(GameObject node) { if (activeOnly && !node.selfActive) return; list.AddRange(node.components); foreach (var child in node.transform.children) Walk(child.owner); }
			foreach (var root in roots.ToArray()) Walk(root);
			return list;
		}

		internal static object Call(object target, string method, params object[] args)
		{
			var type = target.GetType();
			if (!methodCache.TryGetValue((type, method), out var info))
			{
				var argTypes = Array.ConvertAll(args, arg => arg.GetType());
				for (var declaring = type; declaring != null && info == null; declaring = declaring.BaseType)
					info = declaring.GetMethod(method, DeclaredInstance, null, argTypes, null);
				methodCache[(type, method)] = info;
			}
			try { return info?.Invoke(target, args); }
			catch (TargetInvocationException error) { ReportError(error.InnerException); return null; }
		}
		static void ReportError(Exception error) { Console.Error.WriteLine(error); Log.Add(error.GetType().Name + ": " + error.Message); }

		internal static void UpdateState(MonoBehaviour script)
		{
			if (script.destroyed) return;
			var owner = script.owner;
			bool active = owner.activeInHierarchy;
			if (active && !script.awoken && building == 0)
			{
				script.awoken = true;
				Call(script, "Awake");
				active = owner.activeInHierarchy && !script.destroyed;
			}
			bool enable = active && script.awoken && script.enabledSelf;
			if (enable != script.live) { script.live = enable; Call(script, enable ? "OnEnable" : "OnDisable"); }
			if (!active) StopScheduled(script);
		}
		internal static void SyncTree(GameObject node)
		{
			foreach (var component in node.components.ToArray()) if (component is MonoBehaviour script) UpdateState(script);
			foreach (var child in node.transform.children.ToArray()) SyncTree(child.owner);
		}
		static void StopScheduled(MonoBehaviour script)
		{
			foreach (var routine in coroutines) if (ReferenceEquals(routine.script, script)) routine.done = true;
			foreach (var invoke in invokes) if (ReferenceEquals(invoke.script, script) && script.destroyed) invoke.done = true;
		}

		internal static void DestroyNow(UObject obj)
		{
			// Destroying a Transform is silently ignored here, whereas Unity refuses it and logs
			// an error.
			if (!obj || obj is Transform) return;
			if (obj is Component component)
			{
				if (component is MonoBehaviour script) { ShutDown(script, true); ShutDown(script, false); }
				component.owner.components.Remove(component); MarkDestroyed(component);
				return;
			}
			if (!(obj is GameObject gameObject)) { obj.destroyed = true; return; }
			// the whole subtree: every OnDisable, then every OnDestroy
			var tree = new List<GameObject>();
			void Walk(GameObject node) { tree.Add(node); foreach (var child in node.transform.children) Walk(child.owner); }
			Walk(gameObject);
			foreach (var node in tree) foreach (var attached in node.components.ToArray()) if (attached is MonoBehaviour script) ShutDown(script, true);
			foreach (var node in tree) foreach (var attached in node.components.ToArray()) if (attached is MonoBehaviour script) ShutDown(script, false);
			var parent = gameObject.transform.parent;
			if (parent is null) roots.Remove(gameObject); else parent.children.Remove(gameObject.transform);
			foreach (var node in tree) { node.destroyed = node.transform.destroyed = true; foreach (var attached in node.components) MarkDestroyed(attached); }
		}
		static void ShutDown(MonoBehaviour script, bool disableOnly)
		{
			if (disableOnly && script.live) { script.live = false; Call(script, "OnDisable"); }
			if (!disableOnly && script.awoken) { script.awoken = false; Call(script, "OnDestroy"); }
		}
		static void MarkDestroyed(Component component) { component.destroyed = true; if (component is MonoBehaviour script) StopScheduled(script); }

		// copies the components' own fields; references into the copied tree point at the copies
		internal static GameObject Clone(GameObject source, Transform parent, out Dictionary<UObject, UObject> map)
		{
			// Every declared field is copied, private ones included, while Unity's Instantiate
			// copies only serialized fields. Fields of any other reference type, such as a
			// serializable class or a dictionary, are not copied here and keep whatever the copy's
			// constructor set.
			var copies = map = new Dictionary<UObject, UObject>();
			GameObject CopyTree(GameObject original)
			{
				var duplicate = new GameObject(original.name, false) { selfActive = original.selfActive };
				Transform from = original.transform, to = duplicate.transform;
				copies[original] = duplicate; copies[from] = to;
				to.localPosition = from.localPosition; to.localScale = from.localScale;
				foreach (var component in original.components)
				{
					var copy = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.owner = duplicate; duplicate.components.Add(copy); copies[component] = copy;
				}
				foreach (var child in from.children) { var childCopy = CopyTree(child.owner).transform; childCopy.parentTransform = to; to.children.Add(childCopy); }
				return duplicate;
			}
			var clone = CopyTree(source);
			object Remap(object value) => value is UObject obj && copies.TryGetValue(obj, out var copy) ? copy : value;
			foreach (var pair in copies)
			{
				if (!(pair.Key is Component original) || original is Transform) continue;
				var copy = pair.Value;
				if (original is Behaviour behaviour) ((Behaviour)copy).enabledSelf = behaviour.enabledSelf;
				for (var type = original.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(DeclaredInstance))
					{
						Type fieldType = field.FieldType, elementType = fieldType.IsArray ? fieldType.GetElementType()
							: fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0] : null;
						var value = field.GetValue(original);
						if (IsCopied(fieldType)) field.SetValue(copy, Remap(value));
						else if (elementType != null && IsCopied(elementType))
						{
							if (value is Array array)
							{
								var items = Array.CreateInstance(elementType, array.Length);
								for (int i = 0; i < array.Length; i++) items.SetValue(Remap(array.GetValue(i)), i);
								field.SetValue(copy, items);
							}
							else if (value is IList list) { var items = (IList)Activator.CreateInstance(fieldType); foreach (var item in list) items.Add(Remap(item)); field.SetValue(copy, items); }
							else field.SetValue(copy, null);
						}
					}
			}
			if (parent is null) roots.Add(clone); else { clone.transform.parentTransform = parent; parent.children.Add(clone.transform); }
			if (building == 0) SyncTree(clone);
			return clone;
		}
		static bool IsCopied(Type type) => type.IsValueType || type == typeof(string) || typeof(UObject).IsAssignableFrom(type);

		internal static void AddInvoke(MonoBehaviour script, string method, float delay, float rate, bool repeating) =>
			invokes.Add(new ScheduledInvoke { script = script, method = method, due = time + delay, rate = rate, repeating = repeating, order = ++lastOrder });
		internal static void CancelInvokes(MonoBehaviour script, string method)
		{
			foreach (var invoke in invokes) if (ReferenceEquals(invoke.script, script) && (method == null || invoke.method == method)) invoke.done = true;
			invokes.RemoveAll(invoke => invoke.done);
		}
		internal static void StartCoroutine(MonoBehaviour script, IEnumerator iterator)
		{
			var routine = new Routine { script = script };
			routine.stack.Push(iterator);
			coroutines.Add(routine);
			Resume(routine);
		}
		static void Resume(Routine routine)
		{
			while (!routine.done)
			{
				if (!routine.script) { routine.done = true; return; }
				var iterator = routine.stack.Peek();
				bool more;
				try { more = iterator.MoveNext(); } catch (Exception error) { ReportError(error); routine.done = true; return; }
				if (!more) { routine.stack.Pop(); routine.done = routine.stack.Count == 0; continue; }
				var yielded = iterator.Current;
				if (yielded is IEnumerator nested) { routine.stack.Push(nested); continue; }
				routine.yieldFrame = frame; routine.order = ++lastOrder;
				routine.wait = yielded is WaitForEndOfFrame ? Wait.EndOfFrame : yielded is WaitForSeconds ? Wait.Seconds : Wait.NextFrame;
				if (yielded is WaitForSeconds wait) routine.due = time + wait.seconds;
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
		public static List<string> Opened { get; } = new List<string>();
		static App() => SetDefaults();
		internal static void SetDefaults()
		{
			bundleIdentifier = "com.example.game"; version = "1.100.0"; platform = RuntimePlatform.Android;
			// Each reset points persistentDataPath at a new temporary directory, so saved files do
			// not carry over, unlike Unity's fixed per-application path.
			persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Movies { public static List<(string path, FullScreenMovieControlMode mode)> Played { get; } = new List<(string, FullScreenMovieControlMode)>(); }
}
