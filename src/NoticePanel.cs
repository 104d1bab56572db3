using UnityEngine;

/// <summary>
/// 活动面板
/// </summary>
public class NoticePanel : BaseMonoBehaviour {
	
	/// <summary>
/// 关闭按钮
/// </summary>
public GameObject closeBtn;
	
	/// <summary>
/// 按钮的列表
/// </summary>
public UIGrid btnGrid;
	
	/// <summary>
/// 活动的item
/// </summary>
public GameObject btnItem;
	
	/// <summary>
/// 活动详情的item
/// </summary>
public NoticeScrollItem noticeItem;
	private NoticeInfo _noticeInfo;
	
	public NoticeScrollView list;
	
	
	
	/// <summary>
	/// btnItem is only a template: it stays hidden and show clones it once per notice.
	/// </summary>
	void Awake () {

		UIEventListener.Get(closeBtn).onClick = onClick;

		btnItem.SetActive(false);
	}

	public void Start () {

	}

	private void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (closeBtn == go) {
            Destroy(gameObject);
        } 
	}
	private void OnEnable(){

	}
	
	private void OnDisable(){

	}
	
	public void show (NoticeInfo noticeInfo)
	{

		// An empty notice list destroys the panel instead of showing it.
		if (noticeInfo.list.Count == 0) {
			Destroy (gameObject);
			return;
		}
		gameObject.SetActive(true);
		_noticeInfo = noticeInfo;
		for (int i =  0 ; i <noticeInfo.list.Count ; i++)
        {
			// Each clone is named "btn" plus its index so onBtnClick can recover which notice it
			// stands for.
			GameObject btn=NGUITools.AddChild (btnGrid.gameObject, btnItem);
			btn.SetActive (true);
			UILabel label= btn.transform.FindChild("Animation/txt").GetComponent<UILabel>();

			label.text=noticeInfo.list[i].title;
			UISprite descSp=btn.transform.FindChild("descSp").GetComponent<UISprite>();
			descSp.spriteName=getSpStr(noticeInfo.list[i].tag);
			// The first entry starts toggled on and its details are shown straight away.
			if (i == 0) {
				UIToggle mytoggle = btn.GetComponent<UIToggle>();
				mytoggle.value = true;
				noticeItem.show (noticeInfo.list[i]);
			}
			btn.name = "btn"+i;
			UIEventListener.Get (btn).onClick = onBtnClick;
		}
		
		// Repositions the grid once, after all buttons are added.
		btnGrid.Reposition ();
	}

	/// <summary>
	/// Tag "1" and "2" map to their own sprites; any other tag, including null, uses the default
	/// sprite.
	/// </summary>
	private string getSpStr(string type){
		if(type=="1"){
			return "gengxin";
		}else if(type=="2"){
			return "huod";
		}
		return "tongzhi";
	}
	
	private void onBtnClick (GameObject go)
	{
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        // Skips the three-letter prefix, so "btn12" selects index 12.
        int idx=System.Convert.ToInt32(go.name.Substring(3));
        noticeItem.show(_noticeInfo.list[idx]);
	}

}
