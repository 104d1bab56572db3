// Stand-in for the Unity engine (UnityEngine): Object, GameObject/Transform hierarchy, components and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using EngineHost;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		string n;
		public virtual string name { get => n; set => n = value; }
		public static implicit operator bool(Object o) => o is not null && !o.dead;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static Object Instantiate(Object o)
		{
			if (o is GameObject g) return Engine.Clone(g, null, out _);
			if (o is Component c) { Engine.Clone(c.go, null, out var m); return m[c]; }
			return (Object)o.MemberwiseClone();
		}
		public static T Instantiate<T>(T o) where T : Object => (T)Instantiate((Object)o);
		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
		public static void DestroyImmediate(Object o) => Engine.Kill(o);
		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.go;
			if (g is null) return;
			while (g.tr.p is not null) g = g.tr.p.go;
			g.ddol = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in Engine.All(true)) if (c is T t && c) return t;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		internal bool e = true;
		public bool enabled { get => e; set { if (e == value) return; e = value; if (this is MonoBehaviour m) Engine.Up(m); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, en;
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0, false);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate, true);
		public void CancelInvoke() => Engine.Cancel(this, null);
		public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);
		public void StartCoroutine(IEnumerator routine) => Engine.Co(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class BoxCollider : Collider { }

	public sealed class GameObject : Object
	{
		internal bool act = true, ddol, asset;
		internal readonly List<Component> comps = new List<Component>();
		internal readonly Transform tr;
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string n, bool root)
		{
			name = n;
			tr = new Transform { go = this };
			if (root) Engine.roots.Add(this);
		}
		public GameObject gameObject => this;
		public Transform transform => tr;
		public bool activeSelf => act;
		public bool activeInHierarchy => !dead && act && (tr.p is null ? !asset : tr.p.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (act == value) return;
			bool w = activeInHierarchy;
			act = value;
			if (w != activeInHierarchy) Engine.Sync(this);
		}
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
		internal Component Add(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (!comps.Exists(c => r.t.IsInstanceOfType(c))) Add(r.t);
			var n = (Component)Activator.CreateInstance(t, true);
			n.go = this;
			comps.Add(n);
			if (n is MonoBehaviour m) Engine.Up(m);
			return n;
		}
		public T GetComponent<T>()
		{
			if (tr is T t) return t;
			foreach (var c in comps) if (c is T x) return x;
			return default;
		}
		public T GetComponentInChildren<T>()
		{
			var r = GetComponent<T>();
			if (r != null) return r;
			foreach (var k in tr.kids)
				if (k.go.act && (r = k.go.GetComponentInChildren<T>()) != null) return r;
			return default;
		}
		public static GameObject Find(string name)
		{
			var p = name.Split('/');
			foreach (var r in Engine.roots.ToArray()) { var f = F(r, p); if (f is not null) return f; }
			return null;
		}
		static GameObject F(GameObject g, string[] p)
		{
			if (!g.activeInHierarchy) return null;
			if (g.name == p[0])
			{
				var x = g.tr;
				for (int i = 1; i < p.Length && x is not null; i++) x = x.kids.Find(k => k.name == p[i] && k.go.act);
				if (x is not null) return x.go;
			}
			foreach (var k in g.tr.kids) { var f = F(k.go, p); if (f is not null) return f; }
			return null;
		}
	}

	public class Transform : Component
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Transform() { }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform parent
		{
			get => p;
			set
			{
				if (ReferenceEquals(value, p)) return;
				bool w = go.activeInHierarchy;
				if (p is null) Engine.roots.Remove(go); else p.kids.Remove(this);
				p = value;
				if (p is null) Engine.roots.Add(go); else p.kids.Add(this);
				if (w != go.activeInHierarchy) Engine.Sync(go);
			}
		}
		public Transform Find(string name)
		{
			var x = this;
			foreach (var s in name.Split('/')) if ((x = x.kids.Find(k => k.name == s)) is null) return null;
			return x;
		}
		public Transform FindChild(string name) => Find(name);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type t;
		public RequireComponent(Type requiredComponent) => t = requiredComponent;
	}
	public sealed class WaitForSeconds { internal float s; public WaitForSeconds(float seconds) => s = seconds; }
	public sealed class WaitForEndOfFrame { }
}
