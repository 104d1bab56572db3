/// <summary>
/// 英雄头像，withBox为false时不显示品质框
/// </summary>
public class HeroBox : BaseMonoBehaviour
{
	public UISprite box;
	public UISprite icon;

	/// <summary>
	/// withBox only shows or hides the quality frame, whose sprite is set either way; mod is used
	/// as the icon sprite name.
	/// </summary>
	public void show(string mod, int quality, bool withBox)
	{
		gameObject.SetActive(true);
		box.gameObject.SetActive(withBox);
		box.spriteName = ItemConstants.getBoxNameByQuality(quality);
		icon.spriteName = mod;
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
