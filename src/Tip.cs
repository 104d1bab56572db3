/*
 * Creates a label GameObject per message, tracks it in a static list, and destroys it after the
 * given tenths of a second or when all tips are removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飘字提示，time为显示时长(0.1秒为单位)
/// </summary>
public static class Tip
{
	private static List<GameObject> tips = new List<GameObject>();

	public static void show(string msg, int time)
	{
		GameObject go = new GameObject("Tip");
		go.AddComponent<UILabel>().text = msg;
		tips.Add(go);
		// A time of 25 gives 2.5 s; after removeAllTips, the delayed call finds the object
		// destroyed and does nothing.
		MovieUtils.delayCall(go, time / 10f, () => {
			tips.Remove(go);
			GameObject.Destroy(go);
		});
	}

	public static void removeAllTips()
	{
		foreach (GameObject go in tips) {
			if (go != null) {
				GameObject.Destroy(go);
			}
		}
		tips.Clear();
	}
}
