/*
 * Shows one item's quality frame and icon and toggles the next marker; its lifecycle methods do
 * nothing.
 */
using UnityEngine;

public class StoneItemBox : BaseMonoBehaviour
{
    public UISprite box, icon;
    public GameObject next;
    public UIToggle toggle;
	// Use this for initialization
	public void Awake()
    {
        
	}
	
	public void OnEnable()
    {
	}
	
    public void OnDisable()
    {

    }
    public void show(ItemInfo info, bool showNext)
    {
        this.gameObject.SetActive(true);
        box.spriteName = ItemConstants.getBoxNameByQuality(info.baseInfo.appraise);
        Res.showItemIcon(icon, info.baseInfo.icon, true);
        next.SetActive(showNext);
    }
}
