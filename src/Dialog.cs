/*
 * Builds a dialog as a new GameObject with a named child for the title, the content and each
 * button. A click destroys the dialog first and then calls back with true for yes or false for no.
 */
using System;
using UnityEngine;

/// <summary>
/// 对话框：titleTxt、contentTxt、yesBtn，type为1时没有noBtn；点按钮后关闭并回调
/// </summary>
public static class Dialog
{
	public static GameObject show(string title, string content, Action<bool> callback, int type, string extra)
	{
		GameObject go = new GameObject("Dialog");
		child(go, "titleTxt").AddComponent<UILabel>().text = title;
		child(go, "contentTxt").AddComponent<UILabel>().text = content;
		UIEventListener.Get(child(go, "yesBtn")).onClick = delegate {
			GameObject.Destroy(go);
			callback(true);
		};
		if (type != 1) {
			UIEventListener.Get(child(go, "noBtn")).onClick = delegate {
				GameObject.Destroy(go);
				callback(false);
			};
		}
		return go;
	}

	/// <summary>
	/// Creates an empty child under parent; DiamondsDialog uses this to add its toggle.
	/// </summary>
	public static GameObject child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
