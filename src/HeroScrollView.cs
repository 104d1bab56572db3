/*
 * Adds one awaken-list row per hero and finds the row's children by name: nameTxt, cpiTxt and
 * three buttons that pass the row's hero to the matching HeroAwakeList panel.
 */
using UnityEngine;

/// <summary>
/// 觉醒列表，每行的按钮打开这个英雄的觉醒、培养、经验面板
/// </summary>
public class HeroScrollView : DynamicScrollView
{
	public GameObject itemObject;

	public GameObject addItem(HeroInfo info, HeroAwakeList list)
	{
		GameObject go = addChild(itemObject);
		// Each named child must exist in itemObject, because Find returns null otherwise.
		go.transform.Find("nameTxt").GetComponent<UILabel>().text = HeroConstants.getHeroName(info.name, info.quality);
		go.transform.Find("cpiTxt").GetComponent<UILabel>().text = info.cpi.ToString();
		UIEventListener.Get(go.transform.Find("wakeBtn").gameObject).onClick = delegate {
			list.showAwakePanel(info);
		};
		UIEventListener.Get(go.transform.Find("upgradeBtn").gameObject).onClick = delegate {
			list.showUpgradePanel(info);
		};
		UIEventListener.Get(go.transform.Find("expBtn").gameObject).onClick = delegate {
			list.showExpPanel(info);
		};
		return go;
	}
}
