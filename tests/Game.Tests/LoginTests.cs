using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

/// <summary>Start, login, server list, entering the game, a new role, notices, preloading.</summary>
public class LoginTests : GameTest
{
	const string Select = "UI Root/ServerSelectPanel/";

	static void DebugLogin(string name, string channel)
	{
		Assert.True(Host.DebugLogin(name, channel));
	}

	[Fact]
	public void StartShowsTheNoticeThenLogsInThroughTheSdkAndShowsTheLastServer()
	{
		// Starting with debug off takes the SDK path and keeps debugObj hidden.
		Start(false);
		Engine.Run(0.5f);
		Assert.Equal("Login", Engine.ActiveScene);
		Assert.Equal("Play in moderation; too much gaming harms your health.", Host.Text("UI Root/BanquanPanel/tip1"));
		// No SDK call happens while the notice shows; the login call comes after it, as the first
		// call.
		Assert.Empty(Sdk.Calls);
		Assert.True(Host.Wait(() => Host.Active("UI Root/ServerSelectPanel")));
		Assert.False(Host.Active("UI Root/BanquanPanel"));
		Assert.False(Host.Active("UI Root/bg/debugObj"));
		Assert.Equal("login test/player", Sdk.Calls[0]);
		Assert.Equal(3, BaseData.Data.serverAllList.Count);
		// With three servers and none of the account's own, the panel shows S3 with the new mark.
		Assert.Empty(BaseData.Data.serverSelfList);
		Assert.Equal("S3", Host.Text(Select + "areaNumTxt"));
		Assert.Equal("[FFE818]Zone 3[-]Crowded", Host.Text(Select + "areaNameTxt"));
		Assert.Equal("newmark", Host.Find(Select + "stateSp").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TheMostRecentOwnServerIsShown()
	{
		string name = NewName();
		server.CreateRole(name);
		// Zone 2 has the larger value, 2000, and it is the one shown.
		server.Get(name).zones["3"] = 1000;
		server.Get(name).zones["2"] = 2000;
		Start();
		DebugLogin(name, "test");
		Assert.True(Host.ServerShown());
		Assert.Equal(2, BaseData.Data.serverSelfList.Count);
		Assert.Equal("S2", Host.Text(Select + "areaNumTxt"));
		Assert.Equal("hotmark", Host.Find(Select + "stateSp").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void DebugLoginNeedsANameAndAChannelAndKeepsThem()
	{
		Start();
		// An empty name is refused with a message; no server list is fetched and no name is
		// stored.
		DebugLogin("", "qq");
		Engine.Run(1);
		Assert.Equal("Enter a user name and a channel", Host.Text("UI Root/bg/showInfo"));
		Assert.Empty(BaseData.Data.serverAllList);
		Assert.False(PlayerPrefs.HasKey("UserInfo.txt?tag=username"));

		Host.Click("UI Root/bg/debugObj/debugBtn");
		DebugLogin("carol", "qq");
		Assert.True(Host.ServerShown());
		// The name is stored under the username key and the channel under the userpsw key.
		Assert.Equal("carol", PlayerPrefs.GetString("UserInfo.txt?tag=username"));
		Assert.Equal("qq", PlayerPrefs.GetString("UserInfo.txt?tag=userpsw"));
		// The chosen channel comes back on the server list as pf.
		Assert.Equal("qq", ((ServerInfo)BaseData.Data.serverAllList[0]).pf);
		Assert.Equal("Account: carol", Host.Text("UI Root/bg/userTxt"));
	}

	[Fact]
	public void TheServerListOpensSelectsAndCloses()
	{
		string name = NewName();
		server.CreateRole(name);
		server.Get(name).zones["3"] = 1000;
		Start();
		DebugLogin(name, "test");
		Assert.True(Host.ServerShown());
		Host.Click(Select + "selectBtn");
		const string List = "UI Root/ServerListPanel/";
		Assert.True(Host.Active("UI Root/ServerListPanel"));
		Assert.False(Host.Active("UI Root/ServerSelectPanel"));
		Assert.Equal("Played recently", Host.Text(List + "bg/Sprite/recentloginTxt"));
		Assert.Equal(1, Host.Find(List + "selfList/Grid").transform.childCount);
		Transform all = Host.Find(List + "allList/Grid").transform;
		Assert.Equal(new[] { "S1", "S2", "S3" }, Enumerable.Range(0, 3).Select(i => all.GetChild(i).Find("shortTxt").GetComponent<UILabel>().text));

		// S1 is down for maintenance, so a tip appears and the list stays open.
		UI.Click(all.GetChild(0).gameObject);
		Assert.Equal(new[] { "Down for maintenance" }, Tips());
		Assert.True(Host.Active("UI Root/ServerListPanel"));

		// Picking S2 closes the list and sets the role's zone_id to "2".
		UI.Click(all.GetChild(1).gameObject);
		Assert.False(Host.Active("UI Root/ServerListPanel"));
		Assert.Equal("S2", Host.Text(Select + "areaNumTxt"));
		Assert.Equal("2", BaseData.Data.role.zone_id);

		// Closing the list without a choice keeps S2.
		Host.Click(Select + "selectBtn");
		Host.Click(List + "smallCloseBtn");
		Assert.True(Host.Active("UI Root/ServerSelectPanel"));
		Assert.Equal("S2", Host.Text(Select + "areaNumTxt"));
	}

	[Fact]
	public void GoEntersTheGameThroughPreLoading()
	{
		string name = NewName();
		server.CreateRole(name);
		Start();
		DebugLogin(name, "test");
		Assert.True(Host.ServerShown());
		Engine.Run(0.5f);
		Assert.Equal("version：1.100.0.7.3", Host.Text("UI Root/bg/versionTxt"));
		// The serverid key holds today's date as yyyyMMdd, and NoticesAreFetchedOnceADay relies on
		// that value to skip the notice.
		Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), PlayerPrefs.GetInt("UserInfo.txt?tag=serverid"));
		Assert.NotNull(Host.Find("UI Root/panels/NoticePanel"));

		Host.Click(Select + "goBg/goBtn");
		// The go button is disabled right after the click.
		Assert.False(Host.Find(Select + "goBg/goBtn").GetComponent<UIButton>().isEnabled);
		System.Collections.Generic.List<int> synced = new System.Collections.Generic.List<int>();
		// The percentage is sampled every frame while still in Login, until PreLoading becomes
		// active.
		Assert.True(Host.Wait(() => {
			if (Engine.ActiveScene == "Login" && Host.Text("UI Root/loading/tipTxt").EndsWith("%")) {
				synced.Add(int.Parse(Host.Text("UI Root/loading/tipTxt").TrimEnd('%')));
			}
			return Engine.ActiveScene == "PreLoading";
		}));
		// More than ten distinct values must appear, in non-decreasing order.
		Assert.True(synced.Distinct().Count() > 10);
		Assert.Equal(synced.OrderBy(percent => percent), synced);
		RoleData role = BaseData.Data.role;
		Assert.Equal(name, role.role_name);
		Assert.Equal(5, role.level);
		Assert.Equal(325, role.cpi);
		Assert.Equal(6, BaseData.Data.hero.heroList.Count);
		Assert.Equal(3, BaseData.Data.hero.fightList.Count);
		Assert.Equal("Index", GlobalTools.NextStage);
		Assert.Contains(Sdk.Calls, call => call.StartsWith("setExtData") && call.Contains("\"ROLE_ID\":\"" + role.uid + "\""));
		// The SDK login line carries the uid, then fixed fields, the level 5 and the role name.
		Assert.Contains(Sdk.Calls, call => call.StartsWith("Game_Login " + role.uid + "|reyun_o|-1|3|5|" + name));
		Assert.True(Host.Wait(() => Count(server.Stats, path => path.StartsWith("/Tool_Stat/up/channel/test/uid/" + name + "/type/logined/plat/Android/sign/")) == 1));
		// The loginServer stat is signed over the channel, the name and the server id, here "test"
		// + name + "3".
		Assert.True(Host.Wait(() => Count(server.Stats, path => path.StartsWith("/Tool_Version/loginServer/pf/test/name/" + name + "/serverid/3/sign/" + TakenTools.getSign("test" + name + "3"))) == 1));
		Assert.True(Host.Wait(() => Engine.ActiveScene == "Index"));
	}

	[Fact]
	public void NoticesAreFetchedOnceADay()
	{
		Start();
		// Storing today's date in advance makes the client skip fetching the notice.
		PlayerPrefs.SetInt("UserInfo.txt?tag=serverid", int.Parse(DateTime.Now.ToString("yyyyMMdd")));
		DebugLogin(NewName(), "test");
		Assert.True(Host.ServerShown());
		Engine.Run(0.5f);
		Assert.Null(Host.Find("UI Root/panels/NoticePanel"));
	}

	[Fact]
	public void ANewerClientVersionShowsTheUpdateDialog()
	{
		string name = NewName();
		server.CreateRole(name);
		// A minimum of 101 makes entering end in the update dialog; finally puts 100 back, since
		// later tests share this server.
		server.MinClient = 101;
		try {
			Start();
			DebugLogin(name, "test");
			Assert.True(Host.ServerShown());
			Host.Click(Select + "goBg/goBtn");
			Assert.True(Host.Wait(() => Host.Find("Dialog") != null));
		} finally {
			server.MinClient = 100;
		}
		Assert.Equal("A new version is out, please update", Host.Text("Dialog/contentTxt"));
		// The dialog offers only the yes button.
		Assert.Null(Host.Find("Dialog/noBtn"));
		Host.Click("Dialog/yesBtn");
		Assert.Equal("Opening the update page", Host.Text("UI Root/bg/showInfo"));
		Assert.Equal("https://127.0.0.1/update", App.Opened.Last());
		Engine.Run(1);
		Assert.Equal("Login", Engine.ActiveScene);
		// go again once the button is back: one registration stat for the role
		string reg = "/uid/" + BaseData.Data.role.uid + "/type/reg/";
		Assert.True(Host.Wait(() => Count(server.Stats, path => path.Contains(reg)) == 1));
		Engine.Run(5);
		Host.Click(Select + "goBg/goBtn");
		Assert.True(Host.Wait(() => Engine.ActiveScene == "Index"));
		// The second, successful entry adds no further reg stat, so it stays at 1.
		Assert.Equal(1, Count(server.Stats, path => path.Contains(reg)));
	}

	[Fact]
	public void ANewNameWatchesTheMovieCreatesARoleAndEnters()
	{
		string name = NewName();
		Start();
		DebugLogin(name, "test");
		Assert.True(Host.ServerShown());
		Host.Click(Select + "goBg/goBtn");
		// A name with no role plays the movie before any creation.
		Assert.True(Host.Wait(() => Host.Active("UI Root/movie")));
		Assert.True(Host.Active("UI Root/skipBtn"));
		Assert.False(Host.Active("UI Root/bg"));
		// After 3.1 s the movie is gone and exactly one CreatePanel is open, prefilled with the
		// login name.
		Engine.Run(3.1f);
		Assert.False(Host.Active("UI Root/movie"));
		Transform panels = Host.Find("UI Root/panels").transform;
		Assert.Single(Enumerable.Range(0, panels.childCount), i => panels.GetChild(i).name == "CreatePanel");
		Assert.Equal(name, Host.Find("UI Root/panels/CreatePanel/nameInput").GetComponent<UIInput>().value);

		// An empty role name is refused with a tip, and nothing is created.
		Host.Type("UI Root/panels/CreatePanel/nameInput", "");
		Host.Click("UI Root/panels/CreatePanel/okBtn");
		Assert.True(Host.Wait(() => Tips().Length > 0));
		Assert.Equal(new[] { "Enter a role name." }, Tips());
		Host.Type("UI Root/panels/CreatePanel/nameInput", "Hero " + name);
		Host.Click("UI Root/panels/CreatePanel/okBtn");
		Assert.True(Host.Wait(() => Engine.ActiveScene == "Index"));
		// Exactly one Role_create is received, carrying the typed name and mode 1.
		Assert.Equal(1, Count(server.Received, line => line.StartsWith("Role_create") && line.Contains("\"roleName\":\"Hero " + name + "\"") && line.Contains("\"mode\":1")));
		Assert.Equal("Hero " + name, BaseData.Data.role.role_name);
	}

	[Fact]
	public void NoticePanelShowsATabPerNoticeAndCloses()
	{
		Start();
		DebugLogin(NewName(), "test");
		Assert.True(Host.ServerShown());
		Engine.Run(0.5f);
		// The notice that opened on its own is closed first; one step removes it before reportBtn
		// opens it again.
		Host.Click("UI Root/panels/NoticePanel/closeBtn");
		Engine.Step();
		Host.Click(Select + "reportBtn");
		Assert.True(Host.Wait(() => Host.Find("UI Root/panels/NoticePanel") != null));
		const string Notice = "UI Root/panels/NoticePanel/";
		Transform tabs = Host.Find(Notice + "btnGrid").transform;
		// There is one tab per notice, and the first is selected and shown.
		Assert.Equal(2, tabs.childCount);
		Assert.Equal("gengxin", tabs.GetChild(0).Find("descSp").GetComponent<UISprite>().spriteName);
		Assert.True(tabs.GetChild(0).GetComponent<UIToggle>().value);
		string first = Host.Text(Notice + "noticeItem/showTxt");
		Assert.StartsWith("Version 1.100  " + DateTime.Now.Year, Host.Text(Notice + "noticeItem/titleTxt"));
		UI.Click(tabs.GetChild(1).gameObject);
		Assert.NotEqual(first, Host.Text(Notice + "noticeItem/showTxt"));
		Assert.Equal("Maintenance", tabs.GetChild(1).Find("Animation/txt").GetComponent<UILabel>().text);
		Assert.Equal("huod", tabs.GetChild(1).Find("descSp").GetComponent<UISprite>().spriteName);
		Host.Click(Notice + "closeBtn");
		Engine.Step();
		Assert.Null(Host.Find("UI Root/panels/NoticePanel"));

		// A NoticePanel given an empty list removes itself on the next step.
		NoticePanel empty = ToolKit.loadPrefab<NoticePanel>("panles/NoticePanel", Host.Find("UI Root/panels").transform, "NoticePanel");
		empty.show(new NoticeInfo { list = new System.Collections.Generic.List<NoticeList>() });
		Engine.Step();
		Assert.Null(Host.Find("UI Root/panels/NoticePanel"));
	}

	[Fact]
	public void PreLoadingRaisesTheBarByOneATickThenActivatesTheNextStage()
	{
		string name = NewName();
		server.CreateRole(name);
		Start();
		DebugLogin(name, "test");
		Assert.True(Host.ServerShown());
		Host.Click(Select + "goBg/goBtn");
		Assert.True(Host.Wait(() => Engine.ActiveScene == "PreLoading"));
		Engine.Step();
		// The first step shows a message taken from the loading-tips table.
		string[] tips = ((System.Collections.IDictionary)CacheData.Instance.LoadingTipsList).Values.Cast<loading_tips>().Select(tip => tip.msg).ToArray();
		Assert.Contains(Host.Text("UI Root/PreLoading/showInfoTxt"), tips);
		int shown = 0;
		while (Engine.ActiveScene == "PreLoading") {
			Engine.Step();
			GameObject loading = Host.Find("UI Root/PreLoading");
			if (loading == null) {
				break;
			}
			// The number before the first space is the percent, and each step it rises by 0 or 1.
			int percent = int.Parse(Host.Text("UI Root/PreLoading/perTxt").Split(' ')[0]);
			Assert.True(percent == shown || percent == shown + 1, shown + " -> " + percent);
			shown = percent;
			// The ball moves linearly as x = -286 + 5.72 × percent, so 0 gives -286 and 100 gives
			// 286, while the bar fills to percent / 100.
			Assert.Equal(-286 + 5.72f * percent, Host.Find("UI Root/PreLoading/lightBall").transform.localPosition.x, 3);
			Assert.Equal(percent / 100f, Host.Find("UI Root/PreLoading/line").GetComponent<UISprite>().fillAmount, 3);
		}
		// the tick that shows 100 also lets the scene activate, at the end of that frame
		Assert.Equal(99, shown);
		Assert.Equal("Index", Engine.ActiveScene);
	}

	[Fact]
	public void FontWarmUpRequestsTheCharactersAndDropsItsLabel()
	{
		Start();
		Engine.Run(0.1f);
		LoginMain login = Host.Find("UI Root/LoginMain").GetComponent<LoginMain>();
		// The warm-up logs the font texture's size and destroys its helper label, leaving
		// LoginMain with no children.
		login.FixBrokenWord();
		Assert.Contains("texture:1024   1024", Engine.Log);
		Assert.Equal(0, login.transform.childCount);
	}

	[Fact]
	public void AGameNotStartedFromTheFirstSceneGoesBackToIt()
	{
		Start();
		// With started false, loading Login sends the game to FirstStage, and the next step
		// returns it to Login.
		GlobalTools.started = false;
		Engine.LoadScene("Login");
		Engine.Step();
		Assert.Equal(GlobalTools.FirstStage, Engine.ActiveScene);
		Engine.Step();
		Assert.Equal("Login", Engine.ActiveScene);
	}
}
