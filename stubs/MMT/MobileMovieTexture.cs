// Stand-in for the MMT movie-texture plug-in: a movie that plays for a set duration of engine time.
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public float duration = 3;
		public delegate void OnFinished(MobileMovieTexture sender);
		public event OnFinished onFinished;
		public bool isPlaying { get; private set; }
		float startTime;
		public void Stop() => isPlaying = false;
		void OnEnable() { isPlaying = true; startTime = Time.time; }
		void Update()
		{
			if (!isPlaying || Time.time < startTime + duration - 1e-4f) return;
			isPlaying = false;
			onFinished?.Invoke(this);
		}
	}
}
