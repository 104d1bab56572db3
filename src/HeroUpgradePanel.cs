/// <summary>
/// 英雄培养
/// </summary>
public class HeroUpgradePanel : BaseMonoBehaviour
{
	public UILabel nameTxt;

	/// <summary>
	/// Activates the panel and shows the coloured name plus the level, for example " Lv.30".
	/// </summary>
	public void show(HeroInfo info)
	{
		gameObject.SetActive(true);
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality) + " Lv." + info.level;
	}
}
