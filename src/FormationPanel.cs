/*
 * Shows the formation screen: eleven slot cells, each marked locked when its number exceeds the
 * role's fight_max and filled from the fight list keyed by slot number, plus a scroll list of
 * unplaced heroes. While enabled it listens for hero-sell and team-set replies. A sell reply
 * rebuilds both slots and list, while a team-set reply only refreshes the scroll. The fire-out
 * panel is handed to the scroll in Awake and to each slot's drag item in OnEnable.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class FormationPanel : BaseMonoBehaviour {
	public HeroFormationList scroll;
	public HeroFireOutPanel fireOutPanel;
	public GameObject recuitBtn,fireOutBtn;
	
	public void Awake(){
		scroll.firePanel = fireOutPanel;
		UIEventListener.Get(recuitBtn).onClick = onClick;
		UIEventListener.Get(fireOutBtn).onClick = onClick;
	}
	
	void onClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
	}

	public void OnEnable(){
		// Slot numbers 1 to 11 match the child names FormationItem1 to FormationItem11; with
		// fight_max 5, slots 6 to 11 are shown locked.
		for (int i = 1; i <= 11; ++i)
		{
			GameObject cell = base.gameObject.transform.FindChild("fbg/FormationItem" + (i)).gameObject;
			HeroUpItem item = cell.GetComponent<HeroUpItem>();
			FormationDragItem drag = cell.GetComponentInChildren<FormationDragItem>();
			drag.firePanel = fireOutPanel;
			item.show(i, (i > Data.role.fight_max));
		}
		show();
		showHeroList();
		
		if(Socket != null){
			Socket.addCallBack(CMD.RoleHero_sell,onSellBack);
			Socket.addCallBack(CMD.RoleTeam_sethero,onUpBack);
		}
	}
	
	public void OnDisable(){
		if(Socket != null){
			Socket.removeCallBack(CMD.RoleHero_sell,onSellBack);
			Socket.removeCallBack(CMD.RoleTeam_sethero,onUpBack);
		}
	}
	
	private void onUpBack(JsonData msg){
		scroll.update();
	}
	
	private void onSellBack(JsonData msg){
		show();
		showHeroList();
	}
	
	public void show(){		
		int count = Data.role.fight_max;
		Hashtable list = Data.hero.fightList;
		// An empty fight list leaves the slots as OnEnable's reset drew them.
		if (list == null || list.Count == 0) { 
			return;
		}
		
		for (int i = 1; i <= count; ++i)
		{
			GameObject cell = base.gameObject.transform.FindChild("fbg/FormationItem" + (i)).gameObject;
			HeroUpItem item = cell.GetComponent<HeroUpItem>();
			HeroInfo info = null;
			if (list[i] != null) {
				info = (HeroInfo)list[i];
			}

			item.show(info, false);
		}
	}
	
	public void showHeroList(){
		scroll.removeItems();
		ArrayList list = Data.hero.heroList;
		if(list == null || list.Count == 0){ return;}
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			HeroInfo info = (HeroInfo)list[i];
			// A pos of 0 marks a hero not placed in any slot; only those go into the scroll.
			if (info.pos == 0) {
				scroll.addItem(info,true);
			}
		}
		scroll.Reposition();	
	}
}
