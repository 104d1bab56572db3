/*
 * Instantiates Resources prefabs under an NGUI parent and runs delayed callbacks as coroutines on
 * the GameManager singleton.
 */
using System;
using System.Collections;
using UnityEngine;

public static class ToolKit
{
	public static T loadPrefab<T>(string path, Transform parent, string name) where T : Component
	{
		GameObject go = NGUITools.AddChild(parent.gameObject, (GameObject)Resources.Load(path));
		go.name = name;
		return go.GetComponent<T>();
	}

	public static void delayCall(float delay, Action callback)
	{
		// The coroutine runs on GameManager, so it keeps going after the caller is destroyed;
		// MovieUtils.delayCall adds the null check.
		UnitySingleton<GameManager>.Instance.StartCoroutine(wait(delay, callback));
	}

	private static IEnumerator wait(float delay, Action callback)
	{
		yield return new WaitForSeconds(delay);
		callback();
	}
}
