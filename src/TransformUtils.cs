/*
 * Destroys every child of a GameObject, either at once or at the end of the frame.
 */
using UnityEngine;

public static class TransformUtils
{
	/// <summary>
	/// immediate为false时子物体在帧末才销毁
	/// </summary>
	public static void removeAllChilds(GameObject go, bool immediate = true)
	{
		// Walks from the last index down because DestroyImmediate removes the child and shifts the
		// later indices.
		for (int i = go.transform.childCount - 1; i >= 0; i--) {
			GameObject child = go.transform.GetChild(i).gameObject;
			if (immediate) {
				GameObject.DestroyImmediate(child);
			} else {
				GameObject.Destroy(child);
			}
		}
	}
}
