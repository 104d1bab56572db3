/*
 * Shows the two dialogue figures. The left one is hidden when it has no model, the right one is
 * always shown, both emotions are cleared, and the callback runs 0.3 seconds later through
 * MovieUtils.
 */
using UnityEngine;

/// <summary>
/// 对话时左右两边的形象，入场后回调
/// </summary>
public class AvatarPanel : BaseMonoBehaviour
{
	public BaseAvatar avatar1;
	public BaseAvatar avatarRight;

	public void show(bool visible, string modelLeft, string modelRight, bool flip, System.Action callback)
	{
		gameObject.SetActive(visible);
		avatar1.gameObject.SetActive(!string.IsNullOrEmpty(modelLeft));
		if (!string.IsNullOrEmpty(modelLeft)) {
			avatar1.show(modelLeft);
		}
		avatarRight.show(modelRight);
		avatar1.hideEmotion();
		avatarRight.hideEmotion();
		MovieUtils.delayCall(gameObject, 0.3f, callback);
	}
}
