// Stand-in for NGUI (global namespace): widgets, buttons, inputs, toggles, layout, events and tweens, plus the host's UI driver.
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public virtual void MakePixelPerfect() { }
}
public class UILabel : UIWidget { public string text { get; set; } = ""; }
public class UISprite : UIWidget { public string spriteName { get; set; } public float fillAmount { get; set; } = 1; }
public class UITexture : UIWidget { public Texture mainTexture { get; set; } }

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = "";
	public string defaultText { get; set; }
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
	public int group;
	bool v;
	public bool value
	{
		get => v;
		set
		{
			v = value;
			if (value && group != 0)
				foreach (var c in Engine.All(false)) if (c is UIToggle t && t != this && t.group == group) t.v = false;
		}
	}
	public void OnClick() { if (group != 0) value = true; else value = !value; }
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200, cellHeight = 200;
	public int maxPerLine;
	public void Reposition()
	{
		int i = 0;
		foreach (var k in transform.kids)
			if (k.go.activeSelf)
			{
				int c = maxPerLine > 0 ? i % maxPerLine : 0, r = maxPerLine > 0 ? i / maxPerLine : i;
				k.localPosition = new Vector3(c * cellWidth, -r * cellHeight);
				i++;
			}
	}
}

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		int i = 0;
		foreach (var k in transform.kids) if (k.go.activeSelf) k.localPosition = new Vector3(0, -100 * i++);
	}
}

public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }
public class UIDragScrollView : MonoBehaviour { }

public class UIFont : MonoBehaviour
{
	Material m;
	public Font dynamicFont { get; set; }
	public Material material { get => dynamicFont != null ? dynamicFont.material : m; set => m = value; }
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool isPlaying { get; private set; }
	public int frameIndex { get; set; }
	public void Play() => isPlaying = true;
	public void Pause() => isPlaying = false;
	public void ResetToBeginning() => frameIndex = 0;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public static UIEventListener Get(GameObject go)
	{
		var l = go.GetComponent<UIEventListener>();
		return l ? l : go.AddComponent<UIEventListener>();
	}
	public void OnClick() => onClick?.Invoke(gameObject);
	public void OnPress(bool pressed) => onPress?.Invoke(gameObject, pressed);
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab) => Engine.Clone(prefab, parent.transform, out _);
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (var t = go ? go.transform : null; t != null; t = t.parent) { var c = t.GetComponent<T>(); if (c) return c; }
		return null;
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback c;
	bool once;
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		var d = list.Find(x => x.c == callback);
		if (d == null) list.Add(d = new EventDelegate { c = callback });
		d.once = oneShot;
		return d;
	}
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) { if (d.once) list.Remove(d); d.c?.Invoke(); }
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float delay, duration = 1;
	public bool ignoreTimeScale;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float f, w;
	bool on;
	internal abstract void Apply(float t);
	public void ResetToBeginning() { f = 0; Apply(0); }
	public void PlayForward() { on = true; w = delay; }
	void Update()
	{
		if (!on) return;
		if (w > 0) { w -= Time.deltaTime; return; }
		f = duration > 0 ? System.Math.Min(1, f + Time.deltaTime / duration) : 1;
		Apply(f);
		if (f >= 1) { on = false; EventDelegate.Execute(onFinished); }
	}
}
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	internal override void Apply(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}
public class TweenScale : UITweener
{
	public Vector3 from, to;
	internal override void Apply(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class UITooltip : MonoBehaviour
{
	public static void Show(string tooltipText) => UI.Tooltip = tooltipText;
	public static void Hide() => UI.Tooltip = null;
}

namespace EngineHost
{
	public static class UI
	{
		static UI() => Engine.OnReset += () => Tooltip = null;
		public static string Tooltip { get; internal set; }
		public static bool Click(GameObject go) => Send(go, "OnClick");
		public static bool Press(GameObject go, bool pressed) => Send(go, "OnPress", pressed);
		public static void Drop(GameObject dragged, GameObject target) { foreach (var c in target.comps.ToArray()) Engine.Call(c, "OnDrop", dragged); }
		public static void Submit(UIInput input) => EventDelegate.Execute(input.onSubmit);
		public static void GuiClick(string text) => Engine.gui.Add(text);
		static bool Send(GameObject g, string n, params object[] a)
		{
			if (!g || !g.activeInHierarchy) return false;
			foreach (var c in g.comps) if (c is UIButton b && !b.isEnabled || c is Collider k && !k.enabled) return false;
			foreach (var c in g.comps.ToArray()) Engine.Call(c, n, a);
			return true;
		}
	}
}
