/// <summary>
/// 英雄觉醒
/// </summary>
public class HeroWakePanel : BaseMonoBehaviour
{
	public UILabel nameTxt;

	/// <summary>
	/// Activates the panel and shows the hero's quality-coloured name.
	/// </summary>
	public void show(HeroInfo info)
	{
		gameObject.SetActive(true);
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality);
	}
}
