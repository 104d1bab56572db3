/*
 * Lists recently used servers and all servers. show activates the panel and rebuilds both
 * ServerList views from Data.serverSelfList and Data.serverAllList. The close button hides it and
 * shows the select panel again, as picking an item does through ServerSelectPanel.showServerInfo.
 */
using UnityEngine;

public class ServerListPanel : BaseMonoBehaviour {

	public GameObject smallCloseBtn;

	public ServerList selfList;

	public ServerList allList;

	public ServerSelectPanel serverSelect;

	private UILabel recentloginTxt;
	private UILabel allserverTxt;


////////////////////////////////  初始化面板显示 //////////////////////////////////
	private void InitPanel()
	{
		// These child paths must exist; FindChild returns null otherwise and GetComponent then
		// fails.
		recentloginTxt = transform.FindChild ("bg/Sprite/recentloginTxt").GetComponent<UILabel> ();
		allserverTxt = transform.FindChild ("bg/Sprite/allserverTxt").GetComponent<UILabel> ();
		InitDefaultUIlabel ();
	}
/////////////////////////////////////////////////////////////////////////////


////////////////////////////////  对面板上的文本赋值 //////////////////////////////////
	private void InitDefaultUIlabel()
	{
		recentloginTxt.text = 	Manager.Language.GetString ("ServerListPanel.recentloginTxt",string.Empty);
		allserverTxt.text = Manager.Language.GetString ("ServerListPanel.allserverTxt",string.Empty);
	}
/////////////////////////////////////////////////////////////////////////////



	private void Awake()
	{
		InitPanel ();
		UIEventListener.Get (smallCloseBtn).onClick = onClick;
	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		gameObject.SetActive (false);
		serverSelect.gameObject.SetActive (true);
	}

	public void show()
	{
		gameObject.SetActive (true);

		// Old rows are removed first so repeated show calls don't duplicate entries; Reposition
		// runs after all adds so the layout covers every row.
		selfList.removeItems ();
		for (int i=0; i<Data.serverSelfList.Count; i++) {
			ServerInfo info=(ServerInfo)Data.serverSelfList[i];
			selfList.addItem(info,serverSelect);
		}
		selfList.Reposition ();

		allList.removeItems ();
		for (int i=0; i<Data.serverAllList.Count; i++) {
			ServerInfo info=(ServerInfo)Data.serverAllList[i];
			allList.addItem(info,serverSelect);
		}
		allList.Reposition ();
	}

	


}//end class
