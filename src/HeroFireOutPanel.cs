/*
 * Confirms selling one hero. show remembers the hero, OK sends its pid as RoleHero_sell, and both
 * buttons close the panel.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 遣散英雄：确定后发送RoleHero_sell
/// </summary>
public class HeroFireOutPanel : BaseMonoBehaviour
{
	public UILabel nameTxt;
	public GameObject okBtn;
	public GameObject cancelBtn;
	private HeroInfo _info;

	void Awake()
	{
		UIEventListener.Get(okBtn).onClick = onClick;
		UIEventListener.Get(cancelBtn).onClick = onClick;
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
		if (go == okBtn) {
			JsonData data = new JsonData();
			data["pid"] = _info.pid;
			Socket.Send(CMD.RoleHero_sell, data);
		}
		// The panel closes right after sending, without waiting for the reply.
		gameObject.SetActive(false);
	}
}
