/*
 * Lists heroes with pos 0, and each row opens the sell panel. update brings the rows back in line
 * with HeroData after the formation changes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 未上阵的英雄列表，点一行打开遣散面板
/// </summary>
public class HeroFormationList : DynamicScrollView
{
	public GameObject itemObject;
	public HeroFireOutPanel firePanel;

	public GameObject addItem(HeroInfo info, bool withLevel)
	{
		GameObject go = addChild(itemObject);
		HeroUpItem item = go.GetComponent<HeroUpItem>();
		item.show(info, withLevel);
		UIEventListener.Get(go).onClick = delegate {
			firePanel.show(item.info);
		};
		return go;
	}

	/// <summary>
	/// 上阵后：已上阵或不在了的英雄移出列表，其余的刷新，被换下(pos为0)的英雄加回列表
	/// </summary>
	public void update()
	{
		ArrayList listed = new ArrayList();
		// The loop runs backwards because DestroyImmediate removes a child at once and would shift
		// the indices still to be visited.
		for (int i = Length() - 1; i >= 0; i--) {
			HeroUpItem item = getChild(i).GetComponent<HeroUpItem>();
			HeroInfo info = BaseData.Data.hero.getHeroInfo(item.info.pid);
			if (info == null || info.pos != 0) {
				DestroyImmediate(item.gameObject);
			} else {
				item.show(info, true);
				listed.Add(info.pid);
			}
		}
		foreach (HeroInfo info in BaseData.Data.hero.heroList) {
			// listed holds the pids still shown, so each hero with pos 0 gets exactly one row; a
			// hero just taken off the team is added at the end.
			if (info.pos == 0 && !listed.Contains(info.pid)) {
				addItem(info, true);
			}
		}
		Reposition();
	}
}
