/// <summary>
/// 给英雄使用经验道具
/// </summary>
public class ExpUsePanel : BaseMonoBehaviour
{
	public UILabel nameTxt;

	/// <summary>
	/// Activates the panel and shows the hero name in its quality colour.
	/// </summary>
	public void show(HeroInfo info)
	{
		gameObject.SetActive(true);
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality);
	}
}
