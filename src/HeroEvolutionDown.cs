/*
 * Renders one evolution comparison card. show fills it with the hero's current upgrade level and
 * that level's speed and power bonuses from the upgrade table, and showNext fills it with the next
 * level, green-tagged when a next cpi is known. Both set the ring sprite, avatar, level text and
 * star sprite from the level used.
 */
using UnityEngine;


public class HeroEvolutionDown : BaseMonoBehaviour {
	public BaseAvatar Avatar;
	public UILabel levelTxt;
	public UILabel cpiTxt,cpi1Txt,cpi2Txt;
	public GameObject starBox;
	public UISprite star;
	public HeroInfo info;

	public void Awake(){
	}


	void onClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
	}

	// 显示英雄信息
	public void show(HeroInfo hinfo){
		info = hinfo;
		UISprite ring = base.GetComponent<UISprite>();
		// The ring index is level+1 capped at 5: level 0 gives x1, and level 4 and above give x5.
		int ringNum = ((info.upgrade_level+1) > 5)?5:(info.upgrade_level+1);
		ring.spriteName = "x"+ ringNum;

		Avatar.gameObject.SetActive(true);
		Avatar.show(hinfo.mod);
		
		cpiTxt.gameObject.SetActive(true);
		cpiTxt.text = "+" + hinfo.upgrade_cpi;

		hero_info heroinfo = (hero_info)CacheData.Instance.HeroList [hinfo.sysid];
		
		hero_upgrade upgrade = Cache.getUpgradeByQuality(info.quality,info.upgrade_level);
		cpi1Txt.gameObject.SetActive(true);
		// At level 0 the bonuses show +0 without reading the upgrade row.
		cpi1Txt.text = "+" + ((info.upgrade_level == 0)?0:System.Convert.ToInt32(upgrade.wow_speed_sp));//英雄技能速度

		cpi2Txt.gameObject.SetActive(true);
		cpi2Txt.text = "+" + ((info.upgrade_level == 0)?0:System.Convert.ToInt32(upgrade.wow_power_sp));//英雄技能力量
		
		levelTxt.text = "+" + (info.upgrade_level);
		//是否进化过

		starBox.SetActive(info.upgrade_level > 0);
		star.spriteName = "l"+(info.upgrade_level);
	}

	public void showNext(HeroInfo hinfo,bool isFull){
		info = hinfo;

		// When isFull is set the card repeats the current level instead of stepping past the
		// maximum.
		int value = isFull?hinfo.upgrade_level:hinfo.upgrade_level + 1;
		UISprite ring = base.GetComponent<UISprite>();
		// Here the ring steps every two levels: value 1 gives 1, value 3 gives 2, and from value 8
		// on the result is capped at 5.
		int ringNum = Mathf.CeilToInt ((value + 1) / 2f);
		ringNum = (ringNum > 5)?5:ringNum;
		ring.spriteName = "x" + ringNum;
		
		Avatar.gameObject.SetActive(true);
		Avatar.show(hinfo.mod);

		cpiTxt.gameObject.SetActive(true);
		// [00ff00] and [-] are NGUI color tags; a next cpi of 0 drops the green and shows the
		// current cpi.
		cpiTxt.text = hinfo.upgrade_next_cpi == 0 ?("+" + hinfo.upgrade_cpi+"[-]"):"+[00ff00]" + hinfo.upgrade_next_cpi+"[-]";

		hero_info heroinfo = (hero_info)CacheData.Instance.HeroList [hinfo.sysid];
		hero_upgrade upgrade = Cache.getUpgradeByQuality(info.quality,value);

		cpi1Txt.gameObject.SetActive(true);
		cpi1Txt.text = hinfo.upgrade_next_cpi == 0?("+" + System.Convert.ToString(System.Convert.ToInt32(upgrade.wow_speed_sp))+"[-]"):("+[00ff00]" + System.Convert.ToString(System.Convert.ToInt32(upgrade.wow_speed_sp))+"[-]");//英雄技能速度
		

		cpi2Txt.gameObject.SetActive(true);
		cpi2Txt.text = hinfo.upgrade_next_cpi == 0?("+" + System.Convert.ToString(System.Convert.ToInt32(upgrade.wow_power_sp))+"[-]"):("+[00ff00]" + System.Convert.ToString(System.Convert.ToInt32(upgrade.wow_power_sp))+"[-]");//英雄技能力量
		
		levelTxt.text = "+" + (value);

		starBox.SetActive(true);		
		star.spriteName = "l"+(value);
	}

}
