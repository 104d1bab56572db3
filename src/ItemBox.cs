/// <summary>
/// 物品格子，showCount为true时显示数量
/// </summary>
public class ItemBox : BaseMonoBehaviour
{
	public UISprite box;
	public UISprite icon;
	public UILabel countTxt;

	/// <summary>
	/// The frame comes from the item config's appraise value. The count is formatted by StringUtil
	/// only when showCount is set and is left blank otherwise.
	/// </summary>
	public void show(ItemInfo info, bool showCount)
	{
		gameObject.SetActive(true);
		box.spriteName = ItemConstants.getBoxNameByQuality(info.baseInfo.appraise);
		Res.showItemIcon(icon, info, true);
		countTxt.text = showCount ? StringUtil.formatCount(info.num) : string.Empty;
	}
}
