// Stand-in for DOTween (DG.Tweening): DOScale tweens with OnComplete, driven on engine time.
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback done;
		internal abstract bool Tick(float dt);
	}

	public abstract class Tweener : Tween { }

	sealed class ScaleTween : Tweener
	{
		internal Transform t;
		internal Vector3 a, b;
		internal float d, e;
		internal override bool Tick(float dt)
		{
			if (!t) return true;
			e += dt;
			float f = d > 0 ? System.Math.Min(1, e / d) : 1;
			t.localScale = Vector3.Lerp(a, b, f);
			if (f < 1) return false;
			done?.Invoke();
			return true;
		}
	}

	sealed class TweenRunner : MonoBehaviour
	{
		void Update() { foreach (var t in DOTween.all.ToArray()) if (t.Tick(Time.deltaTime)) DOTween.all.Remove(t); }
	}

	public class DOTween
	{
		internal static readonly List<Tween> all = new List<Tween>();
		static TweenRunner r;
		static DOTween() => Engine.OnReset += () => { all.Clear(); r = null; };
		public static void Init() { }
		internal static T Add<T>(T t) where T : Tween
		{
			if (!r)
			{
				var g = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(g);
				r = g.AddComponent<TweenRunner>();
			}
			all.Add(t);
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.Add(new ScaleTween { t = target, a = target.localScale, b = endValue, d = duration });
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.done = action; return t; }
	}
}
