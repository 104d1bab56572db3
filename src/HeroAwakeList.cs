/*
 * Lists all of the player's heroes in a scroll view, sorted by HeroCompare, and each list item
 * receives this list through addItem. showAwakePanel, showUpgradePanel and showExpPanel open the
 * matching panel for one hero. A quality dropdown opens from selectBtn2 and closes through its
 * dark backdrop or a choice, which copies the choice's label into the type name. While enabled it
 * registers handlers for wake and upgrade replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class HeroAwakeList : BaseMonoBehaviour {
	public HeroScrollView heroList;
	public GameObject popupList;
	public UILabel countTxt;
	public HeroWakePanel heroWakePanel;
	public HeroUpgradePanel heroUpgradePanel;
	public ExpUsePanel expPanel;
	private GameObject black;
	private UILabel heroTypeTxt;

	public void Awake(){
		UIEventListener.Get(popupList.transform.FindChild("qualityType/selectBtn2").gameObject).onClick = QualityClick;
		black = popupList.transform.FindChild("qualityType/black").gameObject;
		heroTypeTxt = popupList.transform.FindChild("qualityType/typeName").gameObject.GetComponent<UILabel>();
		for (int i = 0; i < 2; i++) {
			GameObject select = popupList.transform.FindChild("qualityType/Grid/selectListBtn10"+i).gameObject;
			UIEventListener.Get(select.gameObject).onClick = OnPopItemClick;
		}
		UIEventListener.Get(black).onClick = OnBlackClick;
	}
	
	void OnBlackClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		showOrHidePoplist(false);
	}

	public void OnEnable(){
		show();

		//监听服务器返回
		if(Socket){
			Socket.addCallBack(CMD.RoleWake_start,wakeCallback);
			Socket.addCallBack(CMD.Roleupgrade_start,upgradeCallback);
		}
	}
	
	public void OnDisable(){
		if(Socket != null){
			Socket.removeCallBack(CMD.RoleWake_start,wakeCallback);
			Socket.removeCallBack(CMD.Roleupgrade_start,upgradeCallback);
		}
	}
	
	//培养服务器返回
	private void upgradeCallback(JsonData msg){
	}
	
	//改造服务器返回
	private void wakeCallback(JsonData msg){
	}

	private void QualityClick(GameObject button){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		showOrHidePoplist(true);
	}
	
	private void showOrHidePoplist(bool show){
		GameObject box = popupList.transform.FindChild("qualityType/Grid").gameObject;
		box.SetActive(show);
		black.SetActive(show);
	}
	private void OnPopItemClick(GameObject button){
		
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		
		// Option names are selectListBtn100 and selectListBtn101; dropping the 13-character prefix
		// leaves 100 or 101.
		string sid = button.name.Substring(13);//selectListBtn10
		int hvalue = Convert.ToInt32(sid);
		
		UILabel	txtlabel = button.transform.FindChild("txt").GetComponent<UILabel>();
		
		heroTypeTxt.text = txtlabel.text;
		switch(hvalue){
		//全部
		case 101:
			break;
		//土地
		case 102:
			break;
		}
		showOrHidePoplist(false);
	}

	public void show(){
		heroList.removeItems();
		// Items are cleared before the Init check, so the list stays empty until hero data is
		// loaded.
		if(!Data.hero.Init){return;}
		countTxt.text = string.Format(Manager.Language.GetString("HeroAwakeList.countTxt", string.Empty), Data.hero.heroList.Count);
		ArrayList list = Data.hero.heroList;
		
		// Sorting reorders Data.hero.heroList itself.
		list.Sort(new HeroCompare());
		foreach(HeroInfo hinfo in list){
			heroList.addItem(hinfo,this);
		}
		
		heroList.Reposition();
	}
	
	public void showAwakePanel(HeroInfo info){
		heroWakePanel.show(info);
	}
	
	public void showUpgradePanel(HeroInfo info){
		heroUpgradePanel.show(info);
	}
	
	public void showExpPanel(HeroInfo info){
		expPanel.show(info);
	}
	
	internal class HeroCompare : IComparer{
		public int Compare(object x, object y) {
			HeroInfo yinfo = (HeroInfo)y;
			HeroInfo xinfo = (HeroInfo)x;
			// Keys weigh slot first, then quality, then cpi: slot 1 adds 49,000,000 and unplaced
			// heroes add nothing, then quality×100,000 and cpi follow. Returning y minus x puts
			// high keys first, so slot 1 precedes slot 2, which precedes every unplaced hero.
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
