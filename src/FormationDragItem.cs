/*
 * Drop target inside a formation slot. When the dropped object carries a HeroUpItem with hero
 * info, it sends RoleTeam_sethero with that hero's pid and the pos of the parent slot, and the
 * slot redraws once the reply arrives.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 阵容格子的放置区：把列表里的英雄放到这个格子上阵
/// </summary>
public class FormationDragItem : BaseMonoBehaviour
{
	public HeroFireOutPanel firePanel;
	public HeroNewFormationList scroll;
	public NewFormationPanel formation;

	void OnDrop(GameObject go)
	{
		HeroUpItem hero = go.GetComponent<HeroUpItem>();
		if (hero == null || hero.info == null) {
			return;
		}
		JsonData data = new JsonData();
		data["pid"] = hero.info.pid;
		// The slot is the HeroUpItem on the parent, not on this object.
		HeroUpItem slot = transform.parent.GetComponent<HeroUpItem>();
		data["pos"] = slot.pos;
		// 回复后格子显示放上去的英雄，画法同所在面板(布阵界面带等级)
		Socket.Send(CMD.RoleTeam_sethero, data, delegate {
			slot.show((HeroInfo)Data.hero.fightList[slot.pos], formation != null);
		});
	}
}
