/// <summary>
/// 进化成功
/// </summary>
public class HeroWakeSuccessPanel : BaseMonoBehaviour
{
	public UILabel nameTxt;

	/// <summary>
	/// Shows the coloured name with the upgrade level; for example, upgrade_level 2 adds " +2".
	/// </summary>
	public void show(HeroInfo info)
	{
		gameObject.SetActive(true);
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality) + " +" + info.upgrade_level;
	}
}
