/*
 * Lazily finds an existing T in the scene, or creates one on a new GameObject kept across scene
 * loads, and caches it in a static field for each T.
 */
using UnityEngine;

/// <summary>
/// 跨场景的单例组件，第一次访问时创建
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
	private static T instance;

	public static T Instance {
		get {
			// A destroyed instance compares equal to null under Unity, so it is looked up again.
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
