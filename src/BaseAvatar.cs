/// <summary>
/// 角色形象：模型和头上的表情
/// </summary>
public class BaseAvatar : BaseMonoBehaviour
{
	public enum Face
	{
		dian
	}

	public enum Action
	{
		stand
	}

	public enum Direct
	{
		left,
		right
	}

	public UISprite model;
	public UISprite face;
	protected string mod;

	/// <summary>
	/// Stores the model name in mod and activates the whole avatar before switching its sprite.
	/// </summary>
	public void show(string mod)
	{
		this.mod = mod;
		gameObject.SetActive(true);
		model.spriteName = mod;
	}

	public void showEmotion(Face emotion)
	{
		face.gameObject.SetActive(true);
		// The sprite name is the enum member's name, so Face.dian gives "dian".
		face.spriteName = emotion.ToString();
	}

	public void hideEmotion()
	{
		face.gameObject.SetActive(false);
	}
}
