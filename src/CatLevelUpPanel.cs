/// <summary>
/// 招财猫升级，num为升级奖励
/// </summary>
public class CatLevelUpPanel : BaseMonoBehaviour
{
	public UILabel levelTxt;
	public UILabel numTxt;

	/// <summary>
	/// For level 5 and num 200 the labels read "Lv.5" and "x200".
	/// </summary>
	public void show(int level, int num)
	{
		gameObject.SetActive(true);
		levelTxt.text = "Lv." + level;
		numTxt.text = "x" + num;
	}
}
