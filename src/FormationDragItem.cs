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
		data["pos"] = transform.parent.GetComponent<HeroUpItem>().pos;
		Socket.Send(CMD.RoleTeam_sethero, data);
	}
}
