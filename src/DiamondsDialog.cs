/*
 * Asks before a diamond spend unless check is set, and passes back the answer together with the
 * state of the checkBtn toggle.
 */
using System;
using UnityEngine;

/// <summary>
/// 花钻石前的确认；check为玩家已选"不再提示"时直接确认
/// </summary>
public static class DiamondsDialog
{
	public static void show(string title, string content, bool check, Action<bool, bool> callback)
	{
		if (check) {
			callback(true, true);
			return;
		}
		// The callback captures this variable; it is assigned right after the dialog exists.
		UIToggle toggle = null;
		GameObject go = Dialog.show(title, content, (yes) => callback(yes, toggle.value), 0, null);
		toggle = Dialog.child(go, "checkBtn").AddComponent<UIToggle>();
	}
}
