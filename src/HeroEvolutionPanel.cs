/*
 * Drives the hero evolution screen: fifteen HeroEvolutionItem cells, two HeroEvolutionDown cards
 * comparing the selected hero's current and next upgrade level, the hero-card item, and cost and
 * stat-gain text. Awake parses the hero_upgrade_max setting into a quality-to-maximum-level table,
 * and OnEnable fills the grid and selects the first placed hero. The ok button sends an upgrade
 * request; the reply redraws that hero's cell and the comparison and shows the success panel.
 * Cells call hideSelect and showSelectInfo, which store _selectInfo and _heroItem for the button
 * and the reply handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class HeroEvolutionPanel : BaseMonoBehaviour {
	public HeroEvolutionDown down1,down2;
	public GameObject fullSign;
	public ItemBox item;
	public UIButton okBtn;
	private HeroInfo _selectInfo;
	private HeroEvolutionItem _heroItem;
	public HeroWakeSuccessPanel success;
	public setting_info hero_upgrade_max;
	private Hashtable heroMaxList;
	public UILabel descTxt;
	public UILabel costTxt;

	/* 英雄改造，Label组件 */
	private UILabel okBtnTxt;
	private UILabel defaultTxt;
	private UILabel down1Txt;
	private UILabel down2Txt;
	private UILabel down11Txt;
	private UILabel down21Txt;
	private UILabel down12Txt;
	private UILabel down22Txt;
	
	/* 初始化Label组件对象 */
	private void InitPanel() {
		okBtnTxt = okBtn.transform.Find ("Label").GetComponent<UILabel>();
		defaultTxt = transform.Find ("hbg/bgDown/txt").GetComponent<UILabel>();
		down1Txt = down1.transform.Find ("nameBg/txt").GetComponent<UILabel>();
		down2Txt = down2.transform.Find ("nameBg/txt").GetComponent<UILabel>();
		down11Txt = down1.transform.Find ("nameBg/txt1").GetComponent<UILabel>();
		down21Txt = down2.transform.Find ("nameBg/txt1").GetComponent<UILabel>();
		down12Txt = down1.transform.Find ("nameBg/txt2").GetComponent<UILabel>();
		down22Txt = down2.transform.Find ("nameBg/txt2").GetComponent<UILabel>();
		InitDefaultUIlabel ();
	}
	
	/* 显示默认语言 */
	private void InitDefaultUIlabel() {
		okBtnTxt.text = Manager.Language.GetString("HeroEvolutionPanel.okBtnTxt", string.Empty);
		defaultTxt.text = Manager.Language.GetString("HeroEvolutionPanel.defaultTxt", string.Empty);
		down1Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt", string.Empty);
		down2Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt", string.Empty);
		down11Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt1", string.Empty);
		down21Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt1", string.Empty);
		down12Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt2", string.Empty);
		down22Txt.text = Manager.Language.GetString("HeroEvolutionPanel.downTxt2", string.Empty);
	}
	
	public void Awake(){

		/* 绑定控件 */
		InitPanel ();
		UIEventListener.Get(okBtn.gameObject).onClick = onClick;
		hero_upgrade_max =(setting_info)Cache.SettingInfo["hero_upgrade_max"];
		heroMaxList = new Hashtable();
		// The setting holds quality:maxLevel pairs split by semicolons, so "3:5;4:10" maps quality
		// 3 to 5 and quality 4 to 10; a repeated quality makes Hashtable.Add throw.
		string[] value = StringUtil.Split(hero_upgrade_max.value,";");
		for(int i = 0;i<value.Length;i++){
			string[] item = StringUtil.Split(value[i],":");
			int key = System.Convert.ToInt32(item[0]);
			int p = System.Convert.ToInt32(item[1]);
			heroMaxList.Add(key,p);
		}
	}
	
	private void onClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		JsonData jd = new JsonData();
		// The request carries only the pid of the hero last passed to showSelectInfo.
		jd["pid"] = _selectInfo.pid;
		Socket.Send(CMD.Roleupgrade_start,jd);
	}
	
	public void OnEnable(){
		show();
		//监听服务器返回
		if(Socket){
			Socket.addCallBack(CMD.Roleupgrade_start,onInfo);
		}
	}
	
	public void OnDisable(){
		if(Socket != null){
			Socket.removeCallBack(CMD.Roleupgrade_start,onInfo);
		}
	}

	private void onInfo(JsonData msg){
		// The hero is read again from Data.hero by the current cell's pid, then the cell, the
		// comparison and the success panel are redrawn in that order.
		HeroInfo target = Data.hero.getHeroInfo(_heroItem.info.pid);
		_heroItem.show(target);
		showSelectInfo(target,_heroItem);
		success.show(target);
	}
	
	public void show(){
		if(!Data.hero.Init){return;}
		
		// All 15 cells are reset first, locked beyond fight_max; with fight_max 5, cells 6 to 15
		// are locked.
		for (int i = 1; i <= 15; ++i)
		{
			GameObject cell = base.gameObject.transform.FindChild("hbg/HeroEvolutionItem" + (i)).gameObject;
			HeroEvolutionItem item = cell.GetComponent<HeroEvolutionItem>();
			
			item.show(i,(i > Data.role.fight_max));
			
		}
		
		int count = Data.role.fight_max;
		Hashtable list = Data.hero.fightList;
		if (list == null || list.Count == 0) { 
			return;
		}

		// Cell 1 already selects itself inside show when it holds a hero; this flag also covers a
		// grid whose first hero sits in a later slot, selecting only the first one found.
		bool hasShowSelect = false;
		for (int i = 1; i <= count; ++i)
		{
			
			GameObject cell = base.gameObject.transform.FindChild("hbg/HeroEvolutionItem" + (i)).gameObject;
			HeroEvolutionItem item = cell.GetComponent<HeroEvolutionItem>();
			HeroInfo info = null;
			if (list[i] != null) {
				info = (HeroInfo)list[i];
			}
			item.panel = this;
			item.show(info);
			if (!hasShowSelect && info != null) {
				hasShowSelect = true;
				item.showSelect();
			}
		}
	}
	// 隐藏英雄状态
	public void hideSelect(){
		// Only cells 1 to fight_max are cleared, the ones show fills with heroes.
		int count = Data.role.fight_max;
		for (int i = 1; i <= count; ++i)
		{
			GameObject cell = base.gameObject.transform.FindChild("hbg/HeroEvolutionItem" + (i)).gameObject;
			HeroEvolutionItem item = cell.GetComponent<HeroEvolutionItem>();
			item.hideSelect();
		}
	}
	
	// 显示英雄进化信息
	public void showSelectInfo(HeroInfo info,HeroEvolutionItem heroItem){
		
		_selectInfo = info;
		_heroItem = heroItem;

		down1.show(info);
		// The next card repeats the current level once the hero has reached its quality's maximum
		// from heroMaxList.
		down2.showNext(info,info.upgrade_level == (int)heroMaxList[info.quality]);
		ItemInfo itemInfo = ItemInfo.createItemInfoByBaseId(_selectInfo.baseInfo.hero_card, 1);
		
		item.show(itemInfo,true);
		
		string desc = string.Empty;
		
		hero_upgrade info1 = Cache.getUpgradeByQuality(info.quality,info.upgrade_level);
		hero_upgrade info2 = Cache.getUpgradeByQuality(info.quality,info.upgrade_level + 1);

		// At the maximum the full sign shows and the ok button is disabled.
		fullSign.SetActive(info.upgrade_level == (int)heroMaxList[info.quality]);
		okBtn.isEnabled = !fullSign.activeSelf;

		if(info2 != null){

			// extra_req is parsed as the coin cost; red text marks coin below cost.num.
			ItemInfo cost = ResInfo.str2item(info2.extra_req);
			//金币消耗
			string color = "[00ff00]";
			if(Data.role.coin < cost.num){
				color = "[ff0000]";
			}
			costTxt.text = string.Format(Manager.Language.GetString("HeroEvolutionPanel.costTxt", string.Empty), cost.baseInfo.name, color, StringUtil.formatCount(cost.num));
			//英雄属性显示
			string[] nextEffects = StringUtil.Split(info2.effect,";");
			// Without a current row, the current effects count as atk 0 and hp 0, so the gain
			// equals the next level's full value.
			string[] effects = (info1 != null)?StringUtil.Split(info1.effect,";"):new string[]{"atk:0","hp:0"};
			string wow_speed_sp1 = info2 != null?(info2.wow_speed_sp != null?info2.wow_speed_sp:"0"):"0";
			string wow_speed_sp2 = info1 != null?(info1.wow_speed_sp != null?info1.wow_speed_sp:"0"):"0";
			
			string wow_power_sp1 = info2 != null?(info2.wow_power_sp != null?info2.wow_power_sp:"0"):"0";
			string wow_power_sp2 = info1 != null?(info1.wow_power_sp != null?info1.wow_power_sp:"0"):"0";
			
			int atkAdd = 0;
			int hpAdd = 0;
			int powerAdd = 0;
			int speedAdd = 0;

			speedAdd = System.Convert.ToInt32(wow_speed_sp1) - System.Convert.ToInt32(wow_speed_sp2);
			powerAdd = System.Convert.ToInt32(wow_power_sp1) - System.Convert.ToInt32(wow_power_sp2);

			// Effects are matched by index, so both strings must list stats in the same order:
			// "atk:120;hp:900" against "atk:100;hp:800" gives atkAdd 20 and hpAdd 100.
			for(int i = 0;i<nextEffects.Length;i++){
				string[] smallstr = StringUtil.Split(nextEffects[i],":");
				string[] orstr = StringUtil.Split(effects[i],":");
				if(smallstr[0] == "atk"){
					atkAdd = System.Convert.ToInt32(smallstr[1])-System.Convert.ToInt32(orstr[1]);
				}else if(smallstr[0] == "hp"){
					hpAdd = System.Convert.ToInt32(smallstr[1])-System.Convert.ToInt32(orstr[1]);
				}
			}
			
			setting_info level_info = (setting_info)Cache.SettingInfo["hero_default_level_max"];
			// The shown level cap is the next row's level_cap plus the hero_default_level_max
			// setting.
			desc += string.Format(Manager.Language.GetString("HeroEvolutionPanel.descTxt.1", string.Empty), "Lv.", info2.level_cap + System.Convert.ToInt32(level_info.value));
			desc += string.Format(Manager.Language.GetString("HeroEvolutionPanel.descTxt.2", string.Empty), atkAdd, hpAdd);
			desc += string.Format(Manager.Language.GetString("HeroEvolutionPanel.descTxt.4", string.Empty), speedAdd, powerAdd);
			desc += string.Format(Manager.Language.GetString("HeroEvolutionPanel.descTxt.3", string.Empty), info2.effect_rate);
			
			descTxt.text = desc;
			long amount = Data.bag.getItemCount(_selectInfo.baseInfo.hero_card);
			string color2 = "[ff0000]";
			// The held count turns green when it meets the requirement: 25/20 is green, 12/20 red.
			int need2 = info.master == 1?info2.card_num_special: info2.card_num;
			if(amount >= need2 ){
				color2 = "[00ff00]";
				item.countTxt.text = color2 + amount + "[-]" + "/" + need2;
			}else{
				item.countTxt.text = color2 + amount + "[-]" + "/" + need2;
			}
		}else{
			descTxt.text = desc;
			// With no next row the card count shows held/0 and the description stays empty.
			item.countTxt.text = Data.bag.getItemCount(_selectInfo.baseInfo.hero_card)+"/"+0;
		}
	}
	
	internal class HeroCompare : IComparer{
		public int Compare(object x, object y) {
			HeroInfo yinfo = (HeroInfo)y;
			HeroInfo xinfo = (HeroInfo)x;
			// Same ordering as HeroAwakeList's comparer: placed heroes by slot, then quality, then
			// cpi, highest first.
			int xvalue = (xinfo.pos > 0) ? (50 - xinfo.pos) * 1000000 : 0;
			int yvalue = (yinfo.pos > 0) ? (50 - yinfo.pos) * 1000000 : 0;
			xvalue += xinfo.quality * 100000;
			yvalue += yinfo.quality * 100000;
			xvalue += xinfo.cpi;
			yvalue += yinfo.cpi;
			return yvalue-xvalue;	 
		}

	}
}
