/*
 * One cell of the evolution panel's grid. show(pos, Lock) resets the cell to empty and, when
 * locked, shows the level needed from the hero-num table; show(HeroInfo) then fills it with a
 * hero, or with the empty state when null. Clicking a filled cell asks the owning panel to clear
 * the selections and display this hero, then marks this cell selected. The red marker shows
 * whether enough cards and coins are held for the next upgrade.
 */
using UnityEngine;
using System.Text;

public class HeroEvolutionItem : BaseMonoBehaviour {
	public UISprite major;
	public BaseAvatar Avatar;
	public UILabel heroNameTxt;
	public UILabel cpiTxt;
	public GameObject nameBg;
	public GameObject red;
	public GameObject starBox;
	public UISprite star;
	public GameObject select;
	public GameObject selectSign;
	public HeroInfo info;
	public GameObject con;
	public HeroEvolutionPanel panel;
	public bool isLock;
	public GameObject lockImg;
	public UISprite ring,classSign;
	public int index = 0;

	public void Awake(){
		UIEventListener.Get(con).onClick = onClick;
	}
	
	private void onClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		if(info != null){
			showSelect();
		}
	}
	
	
	public void showSelect(){
		panel.hideSelect();
		panel.showSelectInfo(info,this);
		select.SetActive(true);
		selectSign.SetActive(true);
		red.SetActive(false);
	}
	
	public void show(int pos, bool Lock){
		isLock = Lock;
		lockImg.SetActive(isLock);
		major.gameObject.SetActive(false);
		Avatar.gameObject.SetActive(false);
		nameBg.SetActive(false);
		red.SetActive(false);
		starBox.gameObject.SetActive(false);
		ring.gameObject.SetActive(false);
		if (isLock) {
			// The lookup is by cell position; a missing row falls back to the generic locked text.
			hero_num heroNum = (hero_num)Cache.HeroNumList[pos];
			if(heroNum != null){
				heroNameTxt.text = string.Format( Manager.Language.GetString("HeroCommon.heroNameTxt.state1", string.Empty), heroNum.level);
			}else{
				heroNameTxt.text = Manager.Language.GetString("HeroCommon.heroNameTxt.state2", string.Empty);
			}
		}
		cpiTxt.text = "";
		index = pos;
	}

	public void show(HeroInfo hinfo){
		info = hinfo;
		if (hinfo == null) {
			hideHero();
			return;
		}
		
		info = hinfo;
		// Heroes placed in a slot get the stone table sprites for the base and the selected
		// overlay.
		if(hinfo.pos > 0){
			UISprite stone = base.GetComponent<UISprite>();
			stone.spriteName = "StoneTable";
			UISprite stone2 = select.GetComponent<UISprite>();
			stone2.spriteName = "StoneTableclick";
		}
		nameBg.SetActive(true);
		heroNameTxt.text = info.upgrade_level > 0?HeroConstants.getHeroName(info.name,info.quality)+"+"+info.upgrade_level:HeroConstants.getHeroName(info.name,info.quality);
		
		Avatar.gameObject.SetActive(true);
		Avatar.show(hinfo.mod);
		
		major.spriteName = "type" + info.baseInfo.weapon_type ;
		major.gameObject.SetActive(true);
		
		cpiTxt.gameObject.SetActive(true);
		cpiTxt.text = "" + hinfo.cpi;
		
		classSign.spriteName = HeroConstants.getClassStr(hinfo.baseInfo);
		ring.gameObject.SetActive(!GlobalTools.isBanshu);
		updataUpgrade();
		// index is set by show(pos, Lock), so cell 1 selects its hero right after being filled.
		if (index == 1) {
			showSelect();
		}
	}
	
	private void hideHero(){
		hideSelect();
		starBox.gameObject.SetActive(false);
		lockImg.SetActive(false);
		major.gameObject.SetActive(false);
		Avatar.gameObject.SetActive(false);
		heroNameTxt.text = Manager.Language.GetString("HeroCommon.heroNameTxt.state4", string.Empty);
		cpiTxt.gameObject.SetActive(false);
		ring.gameObject.SetActive(false);
	}
	
	public void updataUpgrade(){
		starBox.SetActive(info.upgrade_level > 0);
		star.spriteName = "l"+(info.upgrade_level);

		hero_upgrade nextUpgrade = Cache.getUpgradeByQuality(info.quality,info.upgrade_level + 1);
		long amount = Data.bag.getItemCount(info.baseInfo.hero_card);
		if(nextUpgrade != null){
			//金币消耗
			ResInfo cost = ResInfo.str2info(nextUpgrade.extra_req);
			
			// Heroes with master equal to 1 use the card_num_special requirement.
			int need = info.master == 1?nextUpgrade.card_num_special: nextUpgrade.card_num;
			// Example: 30 cards held against 20 needed, with coin at least the cost parsed from
			// extra_req, turns the marker on; no row for the next level turns it off.
			red.SetActive(amount >= need && Data.role.coin >= cost.num);
		}else{
			red.SetActive(false);
		}
	}
	
	public void hideSelect(){
		select.SetActive(false);
		selectSign.SetActive(false);
	}
}
