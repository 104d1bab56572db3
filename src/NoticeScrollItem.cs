/*
 * Shows one notice: its content as the body and a localized title filled with the version and the
 * time formatted as yyyy-MM-dd HH:mm:ss.
 */
using UnityEngine;

public class NoticeScrollItem : BaseMonoBehaviour {

	public UILabel titleTxt;
	public UILabel showTxt;

	public void Awake () {
	}



	public void show(NoticeList info){
		gameObject.SetActive (true);
		showTxt.text = info.content;
		titleTxt.text=string.Format(Manager.Language.GetString ("NoticeScrollItem.titleTxt", string.Empty), info.version,StringUtil.ConvertIntDateTime(info.time).ToString("yyyy-MM-dd HH:mm:ss"));
		
	}
	
}
