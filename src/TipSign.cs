/// <summary>
/// 红点数字
/// </summary>
public class TipSign : BaseMonoBehaviour
{
	public UILabel numTxt;

	public void show(int num, bool visible)
	{
		// Shown only when visible is set and num is positive, so 0 hides the sign.
		gameObject.SetActive(visible && num > 0);
		numTxt.text = num.ToString();
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
