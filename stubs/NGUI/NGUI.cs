// Stand-in for NGUI (global namespace): widgets, buttons, inputs, toggles, layout, events and tweens, plus the host's UI driver.
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	/// <summary>
	/// This stub leaves the size unchanged, where NGUI resizes the widget to fit its sprite,
	/// texture or text.
	/// </summary>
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
	bool state;
	public bool value
	{
		get => state;
		set
		{
			state = value;
			if (value && group != 0)
				foreach (var component in Engine.AllComponents(false)) if (component is UIToggle other && other != this && other.group == group) other.state = false;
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
		int index = 0;
		foreach (var child in transform.children)
			if (child.owner.activeSelf)
			{
				// With maxPerLine at zero, this stub stacks children in one column, while NGUI's
				// default horizontal grid puts them in a single row.
				int column = maxPerLine > 0 ? index % maxPerLine : 0, row = maxPerLine > 0 ? index / maxPerLine : index;
				child.localPosition = new Vector3(column * cellWidth, -row * cellHeight);
				index++;
			}
	}
}

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		int index = 0;
		// Rows here are a fixed 100 units apart, where NGUI's table spaces children by their
		// measured bounds and padding.
		foreach (var child in transform.children) if (child.owner.activeSelf) child.localPosition = new Vector3(0, -100 * index++);
	}
}

/// <summary>
/// Empty here, while NGUI moves the scrolled content back to its starting position.
/// </summary>
public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }
public class UIDragScrollView : MonoBehaviour { }

public class UIFont : MonoBehaviour
{
	Material ownMaterial;
	public Font dynamicFont { get; set; }
	public Material material { get => dynamicFont != null ? dynamicFont.material : ownMaterial; set => ownMaterial = value; }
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
		var listener = go.GetComponent<UIEventListener>();
		return listener ? listener : go.AddComponent<UIEventListener>();
	}
	public void OnClick() => onClick?.Invoke(gameObject);
	public void OnPress(bool pressed) => onPress?.Invoke(gameObject, pressed);
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab) => Engine.Clone(prefab, parent.transform, out _);
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (var node = go ? go.transform : null; node != null; node = node.parent) { var found = node.GetComponent<T>(); if (found) return found; }
		return null;
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;
	bool oneShot;
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		var entry = list.Find(existing => existing.callback == callback);
		if (entry == null) list.Add(entry = new EventDelegate { callback = callback });
		entry.oneShot = oneShot;
		return entry;
	}
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var entry in list.ToArray()) { if (entry.oneShot) list.Remove(entry); entry.callback?.Invoke(); }
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float delay, duration = 1;
	public bool ignoreTimeScale;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, delayLeft;
	bool playing;
	internal abstract void Apply(float factor);
	public void ResetToBeginning() { factor = 0; Apply(0); }
	public void PlayForward() { playing = true; delayLeft = delay; }
	void Update()
	{
		if (!playing) return;
		if (delayLeft > 0) { delayLeft -= Time.deltaTime; return; }
		// Style and ignoreTimeScale are never read, so each tween runs once on scaled time and
		// then stops; NGUI would loop or ping-pong.
		factor = duration > 0 ? System.Math.Min(1, factor + Time.deltaTime / duration) : 1;
		Apply(factor);
		if (factor >= 1) { playing = false; EventDelegate.Execute(onFinished); }
	}
}
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	internal override void Apply(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}
public class TweenScale : UITweener
{
	public Vector3 from, to;
	internal override void Apply(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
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
		public static bool Click(GameObject go) => SendToComponents(go, "OnClick");
		public static bool Press(GameObject go, bool pressed) => SendToComponents(go, "OnPress", pressed);
		public static void Drop(GameObject dragged, GameObject target) { foreach (var component in target.components.ToArray()) Engine.Call(component, "OnDrop", dragged); }
		public static void Submit(UIInput input) => EventDelegate.Execute(input.onSubmit);
		public static void GuiClick(string text) => Engine.guiClicks.Add(text);
		static bool SendToComponents(GameObject target, string method, params object[] args)
		{
			if (!target || !target.activeInHierarchy) return false;
			foreach (var component in target.components)
				if (component is UIButton button && !button.isEnabled || component is Collider collider && !collider.enabled) return false;
			foreach (var component in target.components.ToArray()) Engine.Call(component, method, args);
			return true;
		}
	}
}
