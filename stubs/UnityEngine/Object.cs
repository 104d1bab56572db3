// Stand-in for the Unity engine (UnityEngine): Object, GameObject/Transform hierarchy, components and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using EngineHost;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		// destroyed objects equal null, as in Unity
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static Object Instantiate(Object o)
		{
			if (o is GameObject gameObject) return Engine.Clone(gameObject, null, out _);
			if (o is Component component) { Engine.Clone(component.owner, null, out var copies); return copies[component]; }
			return (Object)o.MemberwiseClone();
		}
		public static T Instantiate<T>(T o) where T : Object => (T)Instantiate((Object)o);
		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
		public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
		/// <summary>
		/// This stub walks up from any object to its topmost ancestor and keeps that whole tree,
		/// unlike Unity, where DontDestroyOnLoad works only for root GameObjects or components on
		/// them.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			var root = o as GameObject ?? (o as Component)?.owner;
			if (root is null) return;
			while (root.transform.parent is not null) root = root.transform.parent.owner;
			root.keptOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var component in Engine.AllComponents(true)) if (component is T found && component) return found;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		public bool enabled
		{
			get => enabledSelf;
			set { if (enabledSelf == value) return; enabledSelf = value; if (this is MonoBehaviour script) Engine.UpdateState(script); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// live: between OnEnable and OnDisable
		internal bool awoken, started, live;
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0, false);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate, true);
		public void CancelInvoke() => Engine.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
		/// <summary>
		/// StartCoroutine returns nothing in this stub, unlike Unity, where it returns a Coroutine
		/// that can later be passed to StopCoroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class BoxCollider : Collider { }

	public sealed class GameObject : Object
	{
		// asset: a built prefab, never active itself
		internal bool selfActive = true, keptOnLoad, asset;
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform ownTransform;
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string objectName, bool root)
		{
			name = objectName;
			ownTransform = new Transform { owner = this };
			if (root) Engine.roots.Add(this);
		}
		public GameObject gameObject => this;
		public Transform transform => ownTransform;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => !destroyed && selfActive && (transform.parent is null ? !asset : transform.parent.owner.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool wasActive = activeInHierarchy;
			selfActive = value;
			if (wasActive != activeInHierarchy) Engine.SyncTree(this);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Exists(existing => required.requiredType.IsInstanceOfType(existing))) AddComponent(required.requiredType);
			var component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			if (component is MonoBehaviour script) Engine.UpdateState(script);
			return component;
		}
		public T GetComponent<T>()
		{
			if (ownTransform is T own) return own;
			foreach (var component in components) if (component is T found) return found;
			return default;
		}
		public T GetComponentInChildren<T>()
		{
			var found = GetComponent<T>();
			if (found != null) return found;
			foreach (var child in transform.children)
				if (child.owner.selfActive && (found = child.owner.GetComponentInChildren<T>()) != null) return found;
			return default;
		}
		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			foreach (var root in Engine.roots.ToArray()) { var found = FindInTree(root, parts); if (found is not null) return found; }
			return null;
		}
		static GameObject FindInTree(GameObject candidate, string[] parts)
		{
			if (!candidate.activeInHierarchy) return null;
			if (candidate.name == parts[0])
			{
				var node = candidate.transform;
				for (int i = 1; i < parts.Length && node is not null; i++) node = node.children.Find(child => child.name == parts[i] && child.owner.selfActive);
				if (node is not null) return node.owner;
			}
			foreach (var child in candidate.transform.children) { var found = FindInTree(child.owner, parts); if (found is not null) return found; }
			return null;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform() { }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (ReferenceEquals(value, parentTransform)) return;
				bool wasActive = owner.activeInHierarchy;
				if (parentTransform is null) Engine.roots.Remove(owner); else parentTransform.children.Remove(this);
				parentTransform = value;
				if (parentTransform is null) Engine.roots.Add(owner); else parentTransform.children.Add(this);
				if (wasActive != owner.activeInHierarchy) Engine.SyncTree(owner);
			}
		}
		public Transform Find(string name)
		{
			var node = this;
			foreach (var part in name.Split('/')) if ((node = node.children.Find(child => child.name == part)) is null) return null;
			return node;
		}
		public Transform FindChild(string name) => Find(name);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type requiredType;
		public RequireComponent(Type requiredComponent) => requiredType = requiredComponent;
	}
	public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
	public sealed class WaitForEndOfFrame { }
}
