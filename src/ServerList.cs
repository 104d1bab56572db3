/*
 * Adds server rows: each call clones the hidden serverItem under the grid, or under the scroll
 * view when no grid is set, activates it and hands it the server and select panel.
 */
using UnityEngine;

public class ServerList : DynamicScrollView {

	public UIDragScrollView serverItem;

	void Awake()
	{
		serverItem.gameObject.SetActive (false);
	}

	public GameObject addItem(ServerInfo info,ServerSelectPanel serverSelect)
	{
		GameObject prefab = serverItem.gameObject;

		GameObject go;

		if (grid) {
			go=NGUITools.AddChild(grid.gameObject,prefab);
		}else{
			go=NGUITools.AddChild(scroll.gameObject,prefab);
		}

		go.SetActive(true);

		ServerListItem item=go.GetComponent<ServerListItem>();
		item.show(info,serverSelect);

		return go;

	}//end fun

}//end class
