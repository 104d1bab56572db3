// Stand-in for DOTween (DG.Tweening): DOScale tweens with OnComplete, driven on engine time.
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		internal abstract bool Tick(float deltaTime); // true once finished
	}

	public abstract class Tweener : Tween { }

	sealed class ScaleTween : Tweener
	{
		internal Transform target;
		internal Vector3 from, to;
		internal float duration, elapsed;
		internal override bool Tick(float deltaTime)
		{
			if (!target) return true;
			elapsed += deltaTime;
			float factor = duration > 0 ? System.Math.Min(1, elapsed / duration) : 1;
			// Interpolates linearly in this stub, whereas DOTween eases by default with OutQuad.
			target.localScale = Vector3.Lerp(from, to, factor);
			if (factor < 1) return false;
			onComplete?.Invoke();
			return true;
		}
	}

	sealed class TweenRunner : MonoBehaviour
	{
		void Update() { foreach (var tween in DOTween.running.ToArray()) if (tween.Tick(Time.deltaTime)) DOTween.running.Remove(tween); }
	}

	public class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();
		static TweenRunner runner;
		static DOTween() => Engine.OnReset += () => { running.Clear(); runner = null; };
		/// <summary>
		/// Does nothing in this stub, unlike DOTween, where Init sets up the engine and returns its
		/// settings object.
		/// </summary>
		public static void Init() { }
		internal static T Add<T>(T tween) where T : Tween
		{
			if (!runner)
			{
				var host = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(host);
				runner = host.AddComponent<TweenRunner>();
			}
			running.Add(tween);
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.Add(new ScaleTween { target = target, from = target.localScale, to = endValue, duration = duration });
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
