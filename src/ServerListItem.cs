/*
 * One row in the server list: show stores the server and select panel and fills the icon and
 * labels, and a click forwards the server to ServerSelectPanel.showServerInfo.
 */
using UnityEngine;

public class ServerListItem : BaseMonoBehaviour {

	public UISprite stateSign;
	public UILabel shortTxt;

	public UILabel nameTxt;

	private ServerInfo _info;
	private ServerSelectPanel _serverSelect;

	public void Awake()
	{
		UIEventListener.Get (gameObject).onClick = onClick;
	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);

		// A server whose open value is "3" accepts VIP users only; others see its tips and nothing
		// else happens.
		if (_info.open=="3") {
			if(!GlobalTools.VIP){
				Tip.show(_info.tips,20);
				return;
			}
		}

		_serverSelect.showServerInfo (_info);
	}

	public void OnEnable()
	{
		
	}

	public void OnDisable()
	{

	}

	public void show(ServerInfo info,ServerSelectPanel serverSelect)
	{
		_serverSelect = serverSelect;
		_info = info;

		stateSign.spriteName = ServerInfo.getStatusIconStr (_info.status,_info.open);
	
		shortTxt.text = info.@short;


		// [FFE818] and [-] are NGUI colour markup around the title.
		nameTxt.text="[FFE818]" + info.title + "[-]" + ServerInfo.getStatusStr (info.status,info.open, _info.date);

	}

}//end class
