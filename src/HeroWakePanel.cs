using LitJson;
using UnityEngine;

/// <summary>
/// 英雄觉醒：确定后发送RoleWake_start
/// </summary>
public class HeroWakePanel : BaseMonoBehaviour
{
	public UILabel nameTxt;
	public GameObject okBtn;
	private HeroInfo _info;

	void Awake()
	{
		UIEventListener.Get(okBtn).onClick = onClick;
	}

	public void show(HeroInfo info)
	{
		_info = info;
		gameObject.SetActive(true);
		nameTxt.text = HeroConstants.getHeroName(info.name, info.quality);
	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		JsonData data = new JsonData();
		data["pid"] = _info.pid;
		Socket.Send(CMD.RoleWake_start, data);
		gameObject.SetActive(false);
	}
}
