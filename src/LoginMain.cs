// 登陆界面
using System;
using System.Collections;
using System.Text;
using CMD = Protocol.CMD;
using UnityEngine;
using LitJson;
using ResMgr;
using DG.Tweening;

public class LoginMain : BaseMonoBehaviour
{
		/// <summary>
		/// 存储所有的预制子界面
		/// </summary>
		public Transform parent;
		//玩家账号
		public UIInput username;
		//玩家密码
		public UIInput password;
		public UIFont font;
		public UIButton testBtn;
	
		//登陆
		public UIButton outBtn;
		//调试模式点击
		public UIButton debugBtn;
		//公告
		public UIButton reportBtn;
		public UIButton loginBtn;
		public MobileMovie movie;
		public GameObject plane;
		/// <summary>
		/// 角色创建界面
		/// </summary>
		private CreatePanel create;
		//通告面板
		private NoticePanel notice;
		private WaitingPanel waiting;
		//显示背景
		public GameObject black;
		public GameObject bg;
		//调试模式
		public GameObject debugObj;
		public UITexture logo;
		public UITexture logo2;
		public UITexture loading;
		public BanquanPanel banquanPanel;
		public ServerSelectPanel serverSelect;
		//渠道名
		private string channelName;
		//用户名
		private string userNameStr;
		//服务器列表请求
		private WWW w;
		/// <summary>
		/// True from LoginAndGetServer until getServerState runs; showCheckLogin reads it to decide
		/// whether the login button should reappear.
		/// </summary>
		private bool checkLogin;
		/// <summary>
		/// Static, so the character list resource is loaded at most once per process.
		/// </summary>
		private static string chineseTxt;
		public UILabel showInfo;
		public UILabel versionTxt;
		public UILabel userTxt;
		public UILabel showTxt;
		public UILabel qqTxt;
		public UILabel testText;
		public UILabel loadingTipTxt;
		public UILabel tipTxt;
		
		/// <summary>
		/// 新增部分
		/// </summary>
		private UILabel userTxt1, channelTxt, skip;
		/// <summary>
		/// Data object of the last Role_logins reply, kept so SetLoadingPercentage can use it after
		/// the cache sync finishes.
		/// </summary>
		private JsonData dic ;

		/// <summary>
		/// The child paths must exist under bg and the "UI Root" object, otherwise GetComponent is
		/// called on a null Transform and throws.
		/// </summary>
		private void InitPanel ()
		{
		userTxt1 = bg.transform.FindChild ("debugObj/username/Label").GetComponent<UILabel> ();
		channelTxt = bg.transform.FindChild ("debugObj/passwordTxt/password/Label").GetComponent<UILabel> ();
		
		Transform uiRoot = GameObject.Find ("UI Root").transform;
	
		
		skip = uiRoot.Find ("skipBtn/Label").GetComponent<UILabel> ();

		InitDefaultUIlabel ();


		}

		void InitDefaultUIlabel ()
		{
		userTxt1.text = Manager.Language.GetString ("LoginMain.userTxt1", string.Empty);
		channelTxt.text = Manager.Language.GetString ("LoginMain.channelTxt", string.Empty);
		skip.text = Manager.Language.GetString ("LoginMain.skip", string.Empty);

		}


		public void Start ()
		{
		DOTween.Init ();
		// In isBanshu mode both the debug button and the password field are hidden.
		debugBtn.gameObject.SetActive (!GlobalTools.isBanshu);
		//密码
		password.gameObject.SetActive (!GlobalTools.isBanshu);

		// showEnterGame is passed as the panel's callback, so the login flow starts from there and
		// not from Start itself.
		banquanPanel.show (showEnterGame);
		password.value = "braleza2";
		}

		public void Awake ()
		{
		// If initialisation fails, Awake stops here and no click listeners or panel references are
		// set up.
		if (!GlobalTools.GotoInitDate ())
			return;

		InitPanel ();
		UIEventListener.Get (outBtn.gameObject).onClick = onClick;
		UIEventListener.Get (debugBtn.gameObject).onClick = onClick;
		UIEventListener.Get (reportBtn.gameObject).onClick = onClick;
		UIEventListener.Get (loginBtn.gameObject).onClick = onClick;
	

		black.SetActive (false);
		debugObj.SetActive (false);
		serverSelect.gameObject.SetActive (false);
		
		// Clears the cache, tips and Data left from an earlier session before a new login.
		Cache = null;
		Tip.removeAllTips ();
		Data.clearAllData ();
		}

		//执行修复文字方法
		public void FixBrokenWord ()
		{
		// Makes the dynamic font rasterise every character in the list: a temporary label shows
		// the text, RequestCharactersInTexture adds the glyphs to the font texture, and the label
		// is destroyed immediately so it never renders.
		if (string.IsNullOrEmpty (chineseTxt)) {
			TextAsset textasset = Resources.Load ("cn_characters") as TextAsset;
			chineseTxt = textasset.ToString ();
		}

		UILabel label = NGUITools.AddChild (this.gameObject, testText.gameObject).GetComponent<UILabel> ();
		label.text = chineseTxt;

		font.dynamicFont.RequestCharactersInTexture (chineseTxt);
		Texture texture = font.material.mainTexture;
		Debuger.Log (string.Format ("texture:{0}   {1}", texture.width, texture.height));
		DestroyImmediate (label.gameObject);

		}

		public void showCheckLogin ()
		{
		// Runs three seconds after showEnterGame. It shows the login button only while the flow is
		// still before getServerState and the SDK reports no login.
		if (checkLogin && !BralezaSDK.isLogin) {
			loginBtn.gameObject.SetActive (true);
		}
		}

		//登录按钮的回调
		private void onClick (GameObject go)
		{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		// outBtn and loginBtn both start the same login. The report button only sends
		// Notice_getinfo, and the answer arrives in getNoticeBack.
		if (go == outBtn.gameObject) {

			LoginGame ();
		} else if (go == debugBtn.gameObject) {
			debugEnter ();
		} else if (go == reportBtn.gameObject) {

			Socket.Send (CMD.Notice_getinfo, null, null);
		} else if (loginBtn.gameObject == go) {
			LoginGame ();
		}
		}

		private void getServerState (string channel, string userName)
		{	
			
		// Stops the animated "getting info" dots and stores channel and user name so the delayed
		// retry helpers can call back without arguments.
		CancelInvoke ("showGetInfoTxt");
		showTxt.gameObject.SetActive (false);
		userTxt.text = string.Format (Manager.Language.GetString ("LoginMain.userTxt", string.Empty), userName);
		checkLogin = false;
		loginBtn.gameObject.SetActive (false);
		channelName = channel;
		userNameStr = userName;
		Manager.loginMsg.channelEx = channel;
			
		//请求远程服务器的服务器列表和是否比赛中
		getServerListDelay ();
		}
		//检测登录状态
		private void checkServerState ()
		{
			
			// Polling handler. A network error retries after 2 seconds. A null state or ok == 1
			// (which also removes the waiting panel) fetches the server list. val < 0 retries with
			// a message, and val == 0 fetches the list. A positive val retries and shows the
			// waiting panel with that number; for example, val 5 calls waiting.show(5) and checks
			// again 2 seconds later.
			if (w.isDone)
			{
				CancelInvoke("checkServerState");
				if (w.error != null)
				{
					
					showInfo.text = string.Format(Manager.Language.GetString("LoginMain.showInfo2", string.Empty), w.error);
					base.Invoke("getServerStateDelay", 2f);
				}
				else
				{
					Debuger.Log(string.Format(Manager.Language.GetString("LoginMain.showInfo3", string.Empty), w.text));
					showInfo.text = Manager.Language.GetString("LoginMain.showInfo4", string.Empty);
	
					ServerState state = JsonUtility.FromJson<ServerState>(w.text);
					if (state == null)
					{
						getServerListDelay();
						return;
					}
		
					if (state.ok == 1)
					{	
						if (waiting != null)
						{
							Destroy(waiting.gameObject);
							waiting = null;
						}

						getServerListDelay();
					}
					else if (state.val < 0)
					{
						base.Invoke("getServerStateDelay", 2f);
						showInfo.text = Manager.Language.GetString("LoginMain.showInfo5", string.Empty);
					}
					else if (state.val == 0)
					{
						getServerListDelay();
					}
					else
					{
						base.Invoke("getServerStateDelay", 2f);
						if (waiting == null)
						{
							waiting = ToolKit.loadPrefab<WaitingPanel>("panles/WaitingPanel", parent, "WaitingPanel");
						}

						waiting.show(state.val);
					}
				}
			}
		}

		void getServerStateDelay ()
		{
			getServerState(channelName, userNameStr);
		}
	
		//得到服务器列表
	void getServerList (string channel,string userName)
	{
		// WWWForm makes this a POST. The channel and user name become path segments of the URL,
		// and checkServerList is polled every 0.1 s from 0.1 s on.
		WWWForm formData = new WWWForm();
		formData.AddField("getServerList", "hehe");
		string url = "http://" + GlobalTools.GameUrl    + "/Tool_Version/getServers/pf/" + channel + "/name/" + userName + "/g/1";


		Debuger.Log("severList->" + url);
		w = new WWW(url, formData);
		Debuger.Log(Manager.Language.GetString ("LoginMain.showInfo6", string.Empty));
		showInfo.text = Manager.Language.GetString ("LoginMain.showInfo6", string.Empty);

		InvokeRepeating("checkServerList", 0.1f, 0.1f);
	}
	void getServerListDelay(){
	            
		getServerList(channelName,userNameStr );
	}
	private void checkServerList ()
	{
		// On error, the message is shown and the whole list request is retried after 3 seconds.
		if (w.isDone)
		{
			CancelInvoke("checkServerList");
			if (w.error != null)
			{
				showInfo.text = string.Format(Manager.Language.GetString("LoginMain.showInfo7", string.Empty),w.error);
				base.Invoke("getServerListDelay", 3f);
			}
			else
			{
				
				showInfo.text = Manager.Language.GetString ("LoginMain.showInfo8", string.Empty);
				// The response body is compressed; after decompression it is read as UTF-8 JSON.
				byte[] bytes = GameSocket.decompression(w.bytes);
				string result = System.Text.Encoding.UTF8.GetString(bytes);
				JsonData jsonData = JsonMapper.ToObject(result);
				w.Dispose();
				Debuger.Log(string.Format(Manager.Language.GetString ("LoginMain.showInfo3", string.Empty), result));
				// JsonData is used as an IDictionary so optional keys can be tested. "qq" sets
				// qqTxt, and "vip" sets the VIP flag when it equals "1" and then replaces qqTxt
				// with localized text.
				IDictionary content = jsonData; 
				if (content.Contains("qq"))
				{									
					qqTxt.text = jsonData["qq"].ToString();
				}
				
				if (content.Contains("vip"))
				{
					GlobalTools.VIP = content["vip"].ToString() == "1";
					qqTxt.text = Manager.Language.GetString ("LoginMain.qqTxt", string.Empty);
				}
				
				IDictionary list = jsonData["list"];
				// "self" is optional; a present but null value is treated as absent.
				bool self = content.Contains("self");
				IDictionary selfList = null;
				if (self)
				{
					selfList = jsonData["self"];
					if (selfList == null)
					{
						self = false;
					}
				}
				
				// Both lists are cleared first, so repeated fetches replace entries instead of
				// appending duplicates.
				Data.serverAllList.Clear();
				Data.serverSelfList.Clear();
				foreach (DictionaryEntry entry in list)
				{
					ServerInfo serverAll = Data.role.json2info<ServerInfo>((JsonData)entry.Value);
					Data.serverAllList.Add(serverAll);
				}
				
				if (self)
				{
					foreach (DictionaryEntry entry in selfList)
					{
						ServerInfo serverSelf = Data.role.json2info<ServerInfo>((JsonData)entry.Value);
						Data.serverSelfList.Add(serverSelf);
					}
				}
				
				debugObj.SetActive(false);
				
				// An empty list stops here with a message and schedules no retry.
				if (Data.serverAllList == null || Data.serverAllList.Count == 0)
				{
					showInfo.text = Manager.Language.GetString ("LoginMain.showInfo9", string.Empty);
					return;
				}
				
				ServerInfo serverInfo = null;
				// Picks the own server with the largest time, keeping the earlier one on ties;
				// times 100, 300, 200 select the 300 entry.
				if (self)
				{
					//最近登陆的服务器
					for (int i = 0; i < Data.serverSelfList.Count; i++)
					{
						ServerInfo info = (ServerInfo)Data.serverSelfList[i];
						if (serverInfo == null || info.time > serverInfo.time)
						{
							serverInfo = info;
						}
					}
				}
				
				Debuger.Log(string.Format(Manager.Language.GetString ("LoginMain.Log", string.Empty),Data.serverAllList.Count,Data.serverSelfList.Count));
				
				//所有服务器
				serverInfo = serverInfo ?? (ServerInfo)Data.serverAllList[Data.serverAllList.Count - 1];
				serverSelect.showServerInfo(serverInfo);
			
			}
		}
	}

		void LoginGame ()
		{
		Debuger.EnableLog = false;
		LoginAndGetServer ();
		}

		public void OnEnable ()
		{
		showInfo.text = string.Empty;
		// Restores the credentials that debugEnter saved.
		if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=username")) {
			username.value = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=username");
			password.value = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=userpsw");
		}

		// Handlers are added on enable and removed in OnDisable, so socket replies only reach this
		// screen while it is active.
		if (Socket != null) {
			Socket.InitHandler ();
			Socket.addCallBack (CMD.Role_logins, loginCallBack);
			Socket.addCallBack (CMD.Notice_getinfo, getNoticeBack);
			Socket.addCallBack (CMD.Role_version, getVersion);
		}

		// Shows zeros for cache and version until a Role_version reply arrives.
		showVersion (0, 0);
		}

		private void showVersion (int cache, int version)
		{
		//显示游戏版本号
		versionTxt.text = "version：" + Application.version + "." + cache + "." + version;
		// ClientTime is the second dot-separated part of Application.version, so "1.20.3" gives
		// 20. A version with fewer than two parts, or a non-numeric second part, throws here.
		GlobalTools.ClientTime = System.Convert.ToInt64 (StringUtil.Split (Application.version, ".") [1]);
		}

		void testNetWork ()
		{
		}

		public void OnDisable ()
		{
		if (Socket != null) {
			Socket.removeCallBack (CMD.Role_logins, loginCallBack);
			Socket.removeCallBack (CMD.Notice_getinfo, getNoticeBack);
			Socket.removeCallBack (CMD.Role_version, getVersion);
		}

		// Cancels every pending poll and retry, not only one method.
		CancelInvoke ();
		}
		//socket协议发过来的版本号
		private void getVersion (JsonData msg)
		{
		int version = (int)msg ["data"] ["version"];
		int cache = (int)msg ["data"] ["cache"];
		showVersion (cache, version);
		}

		private void getNoticeBack (JsonData msg)
		{
			NoticeInfo noticeInfo = Data.role.json2info<NoticeInfo> (msg ["data"]);
			showNotice (noticeInfo);
		}
		//显示通告
		private void showNotice (NoticeInfo noticeInfo)
		{
		// Loads a new notice panel for each reply.
		notice = ToolKit.loadPrefab<NoticePanel> ("panles/NoticePanel", parent, "NoticePanel");
		notice.show (noticeInfo);
		}
		/// <summary>
		/// 点击登录按钮的回调
		/// </summary>
		/// <param name="msg">Message.</param>
		public void loginCallBack (JsonData msg)
		{
		dic = msg ["data"];
		int version = (int)msg ["data"] ["version"];
		int client = (int)msg ["data"] ["client"];
		string cacheUrl = msg ["data"] ["cache_url"].ToString ();
		string server_id = msg ["data"] ["server_id"].ToString ();

		Data.role.record_server_time = StringUtil.GetTimeStamp ();

		// Computed before CacheVer is overwritten below: a stored version of 3 and a reply version
		// of 4 give true, while a stored 0 never forces a sync.
		bool needUpdateCache = GlobalTools.CacheVer > 0 && GlobalTools.CacheVer != version;
		// The sign is built by TakenTools.getSign from channel, user name and server id. WWW
		// starts the request on construction, and this code does not wait for its result.
		string getServerStateUrl = "http://" + GlobalTools.GameUrl + "/Tool_Version/loginServer/pf/" + channelName + "/name/" + Data.Manager.loginMsg.userName + "/serverid/" + server_id + "/sign/" + TakenTools.getSign(channelName + Data.Manager.loginMsg.userName + server_id);
		Debuger.Log("loginServer->" + getServerStateUrl);
		WWW loginServerRequest = new WWW(getServerStateUrl);
		
		GlobalTools.ClientVer = client;
		GlobalTools.CacheVer = version;
		GlobalTools.CacheUrl = string.Empty + cacheUrl + string.Empty;
		
		Debuger.Log("CacheUrl->" + GlobalTools.CacheUrl);

		// The server's client number is compared with the one derived from Application.version.
		// client_url is a list separated by ';' of entries shaped "x|url", and the first entry
		// that contains the bundle identifier supplies the part after '|'. The dialog opens that
		// address or exits the app, and the return stops the login.
		if (GlobalTools.ClientVer > GlobalTools.ClientTime)
		{
			//更新地址
			string iPhoneUrl = msg ["data"] ["client_url"].ToString ();
				string goUrl = "https://itunes.apple.com/cn/app/id1213768390";
				string[] itemArr = StringUtil.Split (iPhoneUrl, ";");
				for (int i = 0; i < itemArr.Length; i++) {
					if (itemArr [i].IndexOf (Application.bundleIdentifier, StringComparison.Ordinal) != -1) {
						goUrl = StringUtil.Split (itemArr [i], "|") [1];
						break;
					}
				}
			string dialogText = string.IsNullOrEmpty(goUrl) ? Manager.Language.GetString ("LoginMain.titleStr1", string.Empty) : Manager.Language.GetString ("LoginMain.titleStr2", string.Empty);
			Dialog.show (Manager.Language.GetString ("DialogDefaultTitle", string.Empty), dialogText, (yes) => {
				if (!string.IsNullOrEmpty(goUrl)) {
					showInfo.text = Manager.Language.GetString ("LoginMain.titleStr1", string.Empty);
					Application.OpenURL (goUrl);
				} else {
					Manager.exit ();
				}
			}, 1, null);
			showInfo.text = Manager.Language.GetString ("LoginMain.titleStr2", string.Empty);
			return;
		}

			// Random.Range with int bounds excludes 5, so the key is LoadingTip.0 through
			// LoadingTip.4.
			loadingTipTxt.text = Manager.Language.GetString("LoadingTip."+UnityEngine.Random.Range(0,5), string.Empty);
			loading.gameObject.SetActive(true);
			// The cache is synced when none exists or its version changed; syncCache reports
			// progress to SetLoadingPercentage, otherwise the progress jumps straight to 100.
			if (!Res.hasCache || needUpdateCache)
			{
				UnitySingleton<ResourceManager>.Instance.syncCache (tipTxt, SetLoadingPercentage);
			}
			else
			{
				SetLoadingPercentage(100);
			}
		}

        private void SetLoadingPercentage(int progress)
        {
            // Values below 100 are ignored; only completion continues the login, using the data
            // stored in dic.
            if (progress >= 100)
            {
                Manager.Language.errorList = CacheData.Instance.ErrorCodeList;

                IDictionary content = dic;
                // 是否创建帐号
                if (content.Contains("create"))
                {
                    loading.gameObject.SetActive(false);
                    showMovie(() =>
                    {
                        create = ToolKit.loadPrefab<CreatePanel>("panles/CreatePanel", parent, "CreatePanel");
                        create.show(username.value);
                    });
                }
                else
                {
                    //创建角色属性
                    Data.role.initData(dic);
                    // Builds the role from the login data, aligns local time to server time,
                    // starts a stats request it does not wait for, and reports the login to the
                    // SDK. It then applies saved flags, where IsSuper takes precedence and sets
                    // both super and GM, and finally loads the Index stage.
                    Data.role.init();
                    Data.role.local_time = Data.role.server_time;
                    WWW downLoadMsg = new WWW("http://" + GlobalTools.StatsUrl + "/Tool_Stat/up/channel/"+BralezaSDK.instance.getChannel()+"/uid/"+username.value+"/type/logined/plat/"+Application.platform + "/sign/" + TakenTools.getSign(BralezaSDK.instance.getChannel()+username.value + "logined" + Application.platform));

                    
                    Manager.Game_Login(Data.role.uid, GameManager.Gender.reyun_o, "-1", Data.role.server_id + "", Data.role.level, Data.role.role_name); //SDK_上报接口

                    if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=IsSuper")) {
                        Data.role.isSuper = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=IsSuper") == "1";
                        Data.role.isGm = Data.role.isSuper;
                    } else if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=IsGM")) {
                        Data.role.isGm = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=IsGM") == "1";
                    }
                    GlobalTools.GotoStage("Index");
                }
            }
        }

		/// <summary>
		/// The callback runs before the background is restored and the movie and plane are hidden
		/// again.
		/// </summary>
		public void showMovie (Action callback)
		{
		bg.SetActive(false);
		plane.gameObject.SetActive(true);
		movie.gameObject.SetActive(true);
		movie.show(()=>{
			if (callback != null)
			{
				callback();
			}
			
			bg.SetActive(true);
			movie.gameObject.SetActive(false);
			plane.gameObject.SetActive(false);
		});
		}

		//登录并得到服务器列表

		public void LoginAndGetServer ()
		{
			// Cancelling first keeps repeated calls from stacking several repeating invokes of the
			// dots animation.
			base.CancelInvoke ("showGetInfoTxt");
			base.InvokeRepeating ("showGetInfoTxt", 1f, 1f);
		
			showTxt.gameObject.SetActive (true);
			checkLogin = true;
			
			Manager.login (username.value, getServerState);
		}

		private int getCount;
		/// <summary>
		/// With one step per second, the dot count cycles 1, 2, 3, 1, 2, 3: reaching 4 resets it to
		/// 1.
		/// </summary>
		private void showGetInfoTxt ()
		{
		getCount++;
		if (getCount % 4 == 0) {
			getCount = 1;
		}
		string str= Manager.Language.GetString ("LoginMain.str", string.Empty);
		for (int i = 0; i < getCount; i++) {
			str += ".";
		}
		showTxt.text = str;
		}
		//内网调试用
		void debugEnter ()
		{
			// Both fields must be non-empty; they are saved for OnEnable, and the password field's
			// value is passed as the channel argument.
			if (username.value == string.Empty || password.value == string.Empty) {
				showInfo.text = Manager.Language.GetString ("LoginMain.showInfo", string.Empty);
				return;
			}
		
			PlayerPrefsUtility.SetString ("UserInfo.txt?tag=username", username.value);
			PlayerPrefsUtility.SetString ("UserInfo.txt?tag=userpsw", password.value);

			LoginMsg loginMsg = new LoginMsg ();
			loginMsg.userName = username.value;
			Manager.loginMsg = loginMsg;
			//使用测试账号控制调试菜单
			getServerState (password.value, username.value);
			
		}

		public void EnterDebug ()
		{
			GlobalTools.GotoStage ("Debug");
		}
		//得到当前wifi状态
		private bool checkNetWork ()
		{
		return Application.internetReachability != NetworkReachability.NotReachable;
		}

		//显示调试模式进入游戏
		private void showEnterGame ()
		{
		// In debug mode the manual fields are shown. Otherwise sharing is turned off, the login
		// button is scheduled to reappear after 3 seconds if the flow stalls, and login starts at
		// once.
		if (GlobalTools.GameDebug) {
			debugObj.SetActive (true);   
			loginBtn.gameObject.SetActive(false);
		} else {
			string channelStr = BralezaSDK.instance.getChannel ();
			if (channelStr == "huawei") {
				GlobalTools.HasShare = false;
			}
	
			// 不分享
			GlobalTools.HasShare = false;
			debugObj.SetActive (false);
			loginBtn.gameObject.SetActive (false);	
		
			base.Invoke("showCheckLogin", 3f);
			LoginGame ();
		}
		}

		private void showLoginMovie ()
		{
		}
}
