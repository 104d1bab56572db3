/*
 * Shows collect rewards as one quality-coloured line per combo entry; for example, two entries
 * give two lines, each ending in " xN" and a newline.
 */
using LitJson;

/// <summary>
/// 收集完成的奖励，combo为[{sysid, num}]
/// </summary>
public class CollectBattleResultPanel : BaseMonoBehaviour
{
	public UILabel descTxt;

	public void show(JsonData combo)
	{
		gameObject.SetActive(true);
		string desc = string.Empty;
		for (int i = 0; i < combo.Count; i++) {
			ItemInfo item = ItemInfo.createItemInfoByBaseId(combo[i]["sysid"].ToString(), (int)combo[i]["num"]);
			desc += ItemConstants.getColorNameByQuality(item) + " x" + item.num + "\n";
		}
		descTxt.text = desc;
	}
}
