/*
 * Role-creation panel. The OK button sends the stored login user name together with the typed role
 * name. A Role_create reply sends a new login and destroys the panel, and the reply handler stays
 * registered only while the panel is enabled.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 创建角色：发送RegisterMsg，成功后重新登录
/// </summary>
public class CreatePanel : BaseMonoBehaviour
{
	public UIInput nameInput;
	public GameObject okBtn;

	void Awake()
	{
		UIEventListener.Get(okBtn).onClick = onClick;
	}

	void OnEnable()
	{
		Socket.addCallBack(CMD.Role_create, onCreate);
	}

	void OnDisable()
	{
		Socket.removeCallBack(CMD.Role_create, onCreate);
	}

	public void show(string userName)
	{
		gameObject.SetActive(true);
		nameInput.value = userName;
	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		RegisterMsg msg = new RegisterMsg();
		msg.userName = Manager.loginMsg.userName;
		msg.roleName = nameInput.value;
		Socket.Send(CMD.Role_create, JsonMapper.ToObject(JsonMapper.ToJson(msg)));
	}

	private void onCreate(JsonData msg)
	{
		// The login request reuses Manager.loginMsg, which GameManager.login fills in.
		Manager.SendLogin();
		Destroy(gameObject);
	}
}
