/*
 * Lists unplaced heroes on the formation screen. Each row is given the formation panel, so
 * clicking a row selects that hero.
 */
using UnityEngine;

/// <summary>
/// 布阵界面里未上阵的英雄列表
/// </summary>
public class HeroNewFormationList : DynamicScrollView
{
	public GameObject itemObject;

	public GameObject addItem(HeroInfo info, NewFormationPanel formation)
	{
		GameObject go = addChild(itemObject);
		HeroUpItem item = go.GetComponent<HeroUpItem>();
		item.formation = formation;
		item.show(info, true);
		return go;
	}

	/// <summary>
	/// Refreshes the power text on every row that shows this pid.
	/// </summary>
	public void showCpi(HeroInfo info)
	{
		for (int i = 0; i < Length(); i++) {
			HeroUpItem item = getChild(i).GetComponent<HeroUpItem>();
			if (item.info != null && item.info.pid == info.pid) {
				item.showCpi(info);
			}
		}
	}

	public void hideSelect()
	{
		for (int i = 0; i < Length(); i++) {
			getChild(i).GetComponent<HeroUpItem>().hideSelect();
		}
	}
}
