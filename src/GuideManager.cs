/*
 * Tracks the current guide step and places the arrow on the GameObject bound to that step, hiding
 * the arrow when no object is bound. checkNext advances the step and runs the finish callback of
 * the step just completed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导：guideId为当前步骤(0为没有引导)，箭头指向绑定了当前步骤的物体，checkNext完成当前步骤
/// </summary>
public class GuideManager : MonoBehaviour
{
	public enum Dir
	{
		UP,
		DOWN
	}

	public int guideId;
	public GameObject arrow;
	private Hashtable finishList = new Hashtable();
	private Hashtable targets = new Hashtable();

	public void bindFinish(int id, Action callback)
	{
		finishList[id] = callback;
	}

	public void bind(GameObject target, int id, Vector2 offset, Dir dir, bool flag)
	{
		targets[id] = target;
		showArrow();
	}

	/// <summary>
	/// id为0时解除target的所有步骤
	/// </summary>
	public void unbind(GameObject target, int id)
	{
		foreach (object key in new ArrayList(targets.Keys)) {
			if ((GameObject)targets[key] == target && (id == 0 || (int)key == id)) {
				targets.Remove(key);
			}
		}
		showArrow();
	}

	public void checkNext()
	{
		int done = guideId;
		// Step 0 stays 0. Step 3 becomes 4, then the callback bound to step 3 runs and the arrow
		// moves to step 4's target.
		guideId = done == 0 ? 0 : done + 1;
		Action callback = (Action)finishList[done];
		if (callback != null) {
			callback();
		}
		showArrow();
	}

	private void showArrow()
	{
		GameObject target = (GameObject)targets[guideId];
		arrow.SetActive(target != null);
		if (target != null) {
			// Only localPosition is copied, so the arrow and the target line up only when their
			// parents share the same space.
			arrow.transform.localPosition = target.transform.localPosition;
		}
	}
}
