/*
 * Shows a gained amount with a plus sign and an icon named after its type; for example, type 2
 * uses the sprite "res2".
 */
using UnityEngine;

/// <summary>
/// 获得资源的显示，type为资源种类
/// </summary>
public class DiamondShow : MonoBehaviour
{
	public UILabel numTxt;
	public UISprite icon;

	public void show(int num, int type)
	{
		gameObject.SetActive(true);
		numTxt.text = "+" + num;
		icon.spriteName = "res" + type;
	}
}
