/*
 * Start screen for choosing a game server and logging in. Picking a server runs showServerInfo,
 * which stores the zone, splits the address into host and port and, when the server is open to
 * this user, connects half a second later; on success both buttons are enabled and a version
 * request is sent. The go button then asks for the role's uid and starts login, and the
 * Role_getUid reply fills Data.role and reports it. Socket callbacks exist only between OnEnable
 * and OnDisable, so replies are handled only while the panel is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class ServerSelectPanel : BaseMonoBehaviour {

	public GameObject logo;
	public GameObject selectBtn;
	public GameObject goBg;
	public GameObject lightObj;
	public GameObject testBtn;

	public UISprite stateSp;

	public UIButton reportBtn;
	public UIButton goBtn;

	public ServerListPanel serverList;

	/// <summary>
	/// Last server passed to showServerInfo; onClick reads its open value and tips.
	/// </summary>
	private ServerInfo nowInfo;

	/// <summary>
	/// True only when the last server had a usable address and is open to this user; goBtn sends
	/// login only then.
	/// </summary>
	private bool selected;

	/// <summary>
	/// Objects hideAll turns off at the start of playMovie.
	/// </summary>
	private ArrayList movieList;

	private UISpriteAnimation[] eyeList;

	private Vector3[] toList;
	private Vector3[] fromList;

	/// <summary>
	/// Static, so shared by every instance; set after the first Start.
	/// </summary>
	private static bool isPlay = false;

	public UILabel areaNumTxt;
	public UILabel areaNameTxt;

	private UILabel clickTxt;
	private UILabel Intranet;
	private UILabel notice;

	private bool isFirst = false;

	private int noticeDate;

	private void Awake()
	{
////////////////////////////////  对面板上的文本赋值 //////////////////////////////////
		clickTxt =transform.FindChild("selectBtn/clickTxt").GetComponent<UILabel>();
		Intranet = transform.FindChild ("movie/testBtn/Label").GetComponent<UILabel> ();
		notice = transform.FindChild ("reportBtn/Label").GetComponent<UILabel> ();
		clickTxt.text = Manager.Language.GetString ("ServerSelectPanel.clickTxt", string.Empty);
		Intranet.text = Manager.Language.GetString ("ServerSelectPanel.Intranet",string.Empty);
		notice.text = Manager.Language.GetString ("ServerSelectPanel.notice",string.Empty);
/////////////////////////////////////////////////////////////////////////////


		UIEventListener.Get (goBtn.gameObject).onClick = onClick;
		UIEventListener.Get (selectBtn).onClick = onClick;
		UIEventListener.Get (testBtn).onClick = onClick;

		// Back-reference that ServerListPanel passes to its rows so their clicks reach
		// showServerInfo here.
		serverList.serverSelect = this;

		movieList = new ArrayList ();
		movieList.Add (logo);
		movieList.Add (selectBtn);
		movieList.Add (goBg);

		toList = new Vector3[5];
		fromList = new Vector3[5];
		eyeList = new UISpriteAnimation[5];
	}

	private void Start()
	{
		playMovie ();
		isPlay = true;
	}

	private void OnEnable()
	{
		// Callbacks are registered only when Socket is set; OnDisable removes the same handlers.
		if (Socket) {
			Socket.addCallBack(CMD.Role_getUid,getUidCallBack);
			Socket.addCallBack(CMD.Role_version,getVersion);
		}
	}

	private void OnDisable()
	{
		if (Socket) {
			Socket.removeCallBack(CMD.Role_getUid,getUidCallBack);
			Socket.removeCallBack(CMD.Role_version,getVersion);
		}
	}

	private void getVersion(LitJson.JsonData msg)
	{
	}

	private void getUidCallBack(LitJson.JsonData msg)
	{
		// level must arrive as a JSON integer, since LitJson's int cast throws otherwise.
		string uid=msg["data"]["uid"].ToString();
		int levelId=(int)msg ["data"] ["level"];
		string roleName=msg ["data"] ["role_name"].ToString();
		Data.role.uid=uid;
		Data.role.level=levelId;
		Data.role.role_name=roleName;
		// isFirst is per instance, so the registration stat goes out at most once per panel;
		// reportBraleza sets the flag for every role.
		if (!isFirst) {

			// Constructing WWW starts a GET to the stats server with channel, uid, type, platform
			// and a sign built from those values joined; the response is not read.
			WWW request = new WWW ("http://" + GlobalTools.StatsUrl + "/Tool_Stat/up/channel/" + BralezaSDK.instance.getChannel () + "/uid/" + Data.role.uid + "/type/reg/plat/" + Application.platform + "/sign/" + TakenTools.getSign (BralezaSDK.instance.getChannel () + Data.role.uid + "reg" + Application.platform));
		}
		reportBraleza ();
	}
	/// <summary>
	/// Packs role fields into a string dictionary, serializes it with LitJson and passes it to
	/// Manager.setExtData. Zone values come from showServerInfo, so a server must have been picked
	/// first.
	/// </summary>
	private void reportBraleza()
	{
		Dictionary<string,string>  dic= new Dictionary<string, string> ();
		dic.Add ("ACTION","1");
		dic.Add ("ROLE_ID",Data.role.uid);
		if(!string.IsNullOrEmpty(Data.role.role_name)){
			dic.Add ("ROLE_NAME",(Data.role.role_name));
			isFirst = true;
		}else{
			// Without a role name, a localized prefix plus the uid is sent as the name, and
			// Manager.Game_Register runs once per panel instance.
			dic.Add ("ROLE_NAME",Manager.Language.GetString("ServerSelectPanel.stone ",string.Empty)+Data.role.uid);

			if (!isFirst) {
				isFirst = true;
				Manager.Game_Register (Data.role.uid, GameManager.Gender.reyun_o, "-1", Data.role.server_id + string.Empty, Manager.loginMsg.channel, Manager.Language.GetString ("ServerSelectPanel.stone ", string.Empty) + Data.role.uid);
			}
		}
		// A level of 0 is raised to 1 and written back to Data.role, so later readers see 1 too.
		if (Data.role.level == 0) {
			Data.role.level=1;
		}
		dic.Add ("ROLE_LEVEL",Data.role.level+string.Empty);
		dic.Add ("ZONE_ID",Data.role.zone_id);
		dic.Add ("ZONE_NAME",(Data.role.zone_name));
		dic.Add ("BALANCE",Data.role.gold+string.Empty);
		dic.Add ("VIP","1");
		dic.Add ("PARTY_NAME",Manager.Language.GetString("ServerSelectPanel.userExtData",string.Empty));
		dic.Add ("app_version","app_version");


		dic.Add ("app_res_version",Manager.GameSetting.GetString("Client",string.Empty));

		Manager.setExtData (LitJson.JsonMapper.ToJson (dic));
	}

	private void playMovie()
	{
		hideAll ();
		goBg.SetActive(true);
		selectBtn.SetActive(true);


	}

	/// <summary>
	/// Moves go from from to fromList[count] over 0.25 s, starting 0.125 + count*0.25 s later, so
	/// count 4 starts at 1.125 s. Only count 4 also scales from zero to full size; when its move
	/// ends it plays each eyeList animation and calls showRing, once only because of the true
	/// argument.
	/// </summary>
	private void movieImage(GameObject go, int count, Vector3 from)
	{
		go.SetActive (true);

		TweenPosition speed = MovieUtils.getComponent<TweenPosition> (go);
		speed.style = UITweener.Style.Once;
		speed.duration = 0.25f;
		speed.from = from;
		speed.delay = 0.125f + count * 0.25f;
		speed.to = fromList [count];
		speed.ResetToBeginning ();
		speed.PlayForward ();

		if (count == 4) {
			TweenScale scale = MovieUtils.getComponent<TweenScale> (go);
			scale.ignoreTimeScale = true;
			scale.duration = 0.25f;
			scale.from = new Vector3 (0, 0);
			scale.delay=speed.delay;
			scale.to = new Vector2 (1,1);
			scale.ResetToBeginning ();
			scale.PlayForward ();

			// Clearing first stops repeated calls from stacking handlers.
			speed.onFinished.Clear();
			EventDelegate.Add(speed.onFinished, delegate() {
				for(int i=0;i<eyeList.Length;i++){
					eyeList[i].Play();
				}
				showRing();
			}, true);
		}
	}

	private void showRing()
	{
	}

	private void hideAll()
	{
		int len = movieList.Count;
		int i = 0;
		GameObject go = null;
		while (i < len) {
			go = (GameObject)movieList[i];
			go.SetActive(false);
			i++;
		}
	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);

		if (go == goBtn.gameObject) {
			if(selected==true){

				LitJson.JsonData js=new LitJson.JsonData();
				js["userName"]=Manager.loginMsg.userName;
				Socket.Send(CMD.Role_getUid,js,null);
				goBtn.isEnabled=false;
				reportBtn.isEnabled=false;
				// CancelInvoke with no name cancels every pending Invoke here, a waiting
				// delayConnect included; delayShow then re-enables only goBtn after 5 s, and
				// reportBtn stays off.
				CancelInvoke();
				Invoke("delayShow",5f);	
				Manager.SendLogin();	
				
			}else {
				// No usable server chosen: the tip depends on nowInfo.open and uses the server's
				// own tips when set.
				if(nowInfo.open == "3")
					Tip.show(string.IsNullOrEmpty(nowInfo.tips) ? Manager.Language.GetString("ServerSelectPanel.Tip.show1",string.Empty) : nowInfo.tips, 20);
				else if(nowInfo.open == "4")
					Tip.show(string.IsNullOrEmpty(nowInfo.tips) ? Manager.Language.GetString("ServerSelectPanel.Tip.show2",string.Empty) : nowInfo.tips, 20);
				else
					Tip.show(Manager.Language.GetString("ServerSelectPanel.Tip.show3",string.Empty), 20);
			}
		}else if (go == selectBtn) {
			// This panel returns through the list's close button or showServerInfo.
			serverList.show();
			gameObject.SetActive (false);
		}else if (go == testBtn) {

			playMovie();
		}
	}

	private void delayShow()
	{
		goBtn.isEnabled = true;
	}

	public void showServerInfo(ServerInfo defaultInfo)
	{
		nowInfo = defaultInfo;
		// Zone data is stored before any check, so it changes even when the address is unusable.
		Data.role.zone_id = defaultInfo.id;
		Data.role.zone_name = defaultInfo.title;
		gameObject.SetActive (true);
		serverList.gameObject.SetActive (false);

		string[] splitStr = StringUtil.Split (defaultInfo.server, ":");
		// Fewer than two parts means no address: selected becomes false and the labels keep the
		// previous server.
		if (splitStr.Length < 2) {
			selected = false;

			Tip.show(string.Format(Manager.Language.GetString("ServerSelectPanel.Tip.show4",string.Empty),defaultInfo.server), 20);
		
		} else {
			selected = true;
			Data.role.server_name=defaultInfo.title;
			// Both buttons stay off until delayConnect reports a connection.
			goBtn.isEnabled=false;
			reportBtn.isEnabled=false;
			// Open value "3" blocks everyone and "4" blocks non-VIP users; goBtn comes back on so
			// a click shows the matching tip.
			if(defaultInfo.open == "3" || (defaultInfo.open == "4" && !GlobalTools.VIP))
			{
				selected = false;
				goBtn.isEnabled=true;
			}
			else{
				GlobalTools.GameIP=splitStr[0];
				// ToInt32 throws for non-numeric text.
				GlobalTools.GamePort=System.Convert.ToInt32(splitStr[1]);
				Invoke("delayConnect",0.5f);
			}
			areaNumTxt.text = defaultInfo.@short;
			areaNameTxt.text="[FFE818]" + defaultInfo.title + "[-]" + ServerInfo.getStatusStr (defaultInfo.status,defaultInfo.open, defaultInfo.date);
			stateSp.spriteName = ServerInfo.getStatusIconStr (defaultInfo.status,defaultInfo.open);
		}
	}

	private void delayConnect(){

		// On failure only a tip is shown and the buttons stay disabled; picking the server again
		// retries.
		ConnectSocket (delegate(bool connected) {
			if(connected){
				goBtn.isEnabled=true;
				reportBtn.isEnabled=true;

				// Stores the date as yyyyMMdd, so notices are fetched at most once a day.
				int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
				if(!PlayerPrefsUtility.HasKey("UserInfo.txt?tag=serverid"))
				{
					PlayerPrefsUtility.SetInt("UserInfo.txt?tag=serverid",today);
					Socket.Send(CMD.Notice_getinfo,null,null);
				}
				else															//判断是否是新的一天
				{
					noticeDate = PlayerPrefsUtility.GetInt("UserInfo.txt?tag=serverid");
					if(noticeDate!=today)
					{
						PlayerPrefsUtility.SetInt("UserInfo.txt?tag=serverid",today);
						Socket.Send(CMD.Notice_getinfo,null,null);	
					}
				}
				
				
				Socket.Send(CMD.Role_version,null,null);
				// Cancels any delayConnect still pending from repeated picks.
				CancelInvoke("delayConnect");
			}else{
				
				Tip.show(Manager.Language.GetString("ServerSelectPanel.Tip.show5",string.Empty),20);
			}
		});
	}

	private void checkSend(){
	}
}//end class
