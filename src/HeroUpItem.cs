/*
 * One hero cell used both in formation slots and in hero lists. show(pos, locked) sets up an empty
 * slot and show(info, withLevel) fills it. A click acts only when info and formation are both set:
 * it clears every selection through the panel, marks this cell and shows the hero's details.
 */
using UnityEngine;

/// <summary>
/// 阵容格子或列表里的一个英雄，在布阵界面点它选中这个英雄
/// </summary>
public class HeroUpItem : BaseMonoBehaviour
{
	//职业
	public UISprite major;
	public UILabel nameTxt;
	public UILabel cpiTxt;
	public GameObject lockImg;
	public GameObject select;
	public NewFormationPanel formation;
	public HeroInfo info;
	/// <summary>
	/// Formation position that FormationDragItem sends when a hero is dropped here.
	/// </summary>
	public int pos;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick = onClick;
	}

	private void onClick(GameObject go)
	{
		if (info == null || formation == null) {
			return;
		}
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		formation.hideSelect();
		select.SetActive(true);
		formation.showSelectInfo(info);
	}

	public void show(int pos, bool locked)
	{
		this.pos = pos;
		show(null, false);
		lockImg.SetActive(locked);
		select.SetActive(false);
	}

	/// <summary>
	/// withLevel为true时名字后面带等级
	/// </summary>
	public void show(HeroInfo info, bool withLevel)
	{
		this.info = info;
		major.gameObject.SetActive(info != null);
		showCpi(info);
		if (info == null) {
			nameTxt.text = string.Empty;
			return;
		}
		// With withLevel true and level 12, the name ends in " Lv.12".
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality) + (withLevel ? " Lv." + info.level : string.Empty);
		major.spriteName = "type" + info.baseInfo.weapon_type;
	}

	public void showCpi(HeroInfo info)
	{
		cpiTxt.text = info == null ? string.Empty : info.cpi.ToString();
	}

	public void hideSelect()
	{
		select.SetActive(false);
	}
}
