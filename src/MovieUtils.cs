/*
 * Wraps the shared delayed-call coroutine so the callback is skipped once its GameObject is
 * destroyed, and gets a component or adds one when it is absent.
 */
using System;
using UnityEngine;

public static class MovieUtils
{
	/// <summary>
	/// go在到时前被销毁时不再回调
	/// </summary>
	public static void delayCall(GameObject go, float delay, Action callback)
	{
		ToolKit.delayCall(delay, () => {
			if (go != null) {
				callback();
			}
		});
	}

	public static T getComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}
}
