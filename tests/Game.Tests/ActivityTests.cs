/*
 * These xUnit tests drive the Index-scene activity panels through the engine host. Each test
 * enters the game and opens or shows a panel, then clicks, types into or holds its controls and
 * advances simulated time. It then checks the panel's labels, the player's gold, the tips shown
 * and the request lines the test server received. Texts and Hold are shared helpers: Texts reads
 * one label from every row of a grid, and Hold keeps a button pressed over a span of engine time.
 * The gold assertions show the player starting with 500 gold, so every expected total is 500 plus
 * or minus the action's amount.
 */
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using EngineHost;
using UnityEngine;
using Xunit;

/// <summary>In the Index scene: mall, lucky cat, gift code, lucky share, daily share, season ranks.</summary>
public class ActivityTests : GameTest
{
	/// <summary>
	/// Reads the rows in child order from index 0 to childCount - 1 and returns the label text at
	/// the relative path under each row. A row without that path makes Transform.Find return null,
	/// so the GetComponent call throws.
	/// </summary>
	static string[] Texts(string rows, string label)
	{
		Transform grid = Host.Find(rows).transform;
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find(label).GetComponent<UILabel>().text).ToArray();
	}

	/// <summary>
	/// The button is looked up again for the release, and the engine runs the full span while the
	/// press is held, which lets repeat-while-held behaviour act.
	/// </summary>
	static void Hold(string button, float seconds)
	{
		UI.Press(Host.Find(button), true);
		Engine.Run(seconds);
		UI.Press(Host.Find(button), false);
	}

	[Fact]
	public void MallListsPacksAndGoodsByRankAndBuysWithinTheLimit()
	{
		EnterGame();
		Host.Open("MallPanel");
		const string Rows = "UI Root/MallPanel/list/Grid";
		// The first tab lists the recharge packs in the order the server gives them. Only the
		// first row, the monthly card, is expected to carry a purchase limit.
		Assert.Equal(new[] { "Monthly card", "60 gold", "300 gold" }, Texts(Rows, "nameTxt"));
		Assert.Equal("Left: 1", Texts(Rows, "limitSign/limitTxt")[0]);
		// Buying the 60-gold pack goes to the pay SDK rather than to the Mall_buy request, so the
		// test checks the last SDK call string instead of the server log.
		UI.Click(Host.Find(Rows).transform.GetChild(1).Find("useBtn").gameObject);
		Assert.StartsWith("pay 1 60 gold 101|", Sdk.Calls.Last());
		Assert.EndsWith(" 101 unpaid", Sdk.Calls.Last());

		Host.Click("UI Root/MallPanel/btn2");
		Assert.Equal(new[] { "Exp potion pack", "Hero card: Red Knight", "Coin bag" }, Texts(Rows, "nameTxt"));
		Assert.Equal("Left: 5", Texts(Rows, "limitSign/limitTxt")[1]);
		// On the goods tab only the limited item, the middle row, shows its limit sign.
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => Host.Find(Rows).transform.GetChild(i).Find("limitSign").gameObject.activeSelf));
		UI.Click(Host.Find(Rows).transform.GetChild(1).Find("useBtn").gameObject);
		const string Detail = "UI Root/MallPanel/MallDetailPanel/";
		Assert.Equal("Left to buy: 5", Host.Text(Detail + "limitTxt"));
		Assert.Equal("[00FF00]30[-]/500", Host.Text(Detail + "costTxt"));
		// Holding add for 1 s stops at the limit of 5, and holding reduce for 1 s stops at 1. A
		// 0.1 s hold still moves 1 to 3, so the first press and the repeat each add at least one.
		Hold(Detail + "addBtn", 1);
		Assert.Equal("5", Host.Text(Detail + "countTxt"));
		Hold(Detail + "redBtn", 1);
		Assert.Equal("1", Host.Text(Detail + "countTxt"));
		Hold(Detail + "addBtn", 0.1f);
		Assert.Equal("3", Host.Text(Detail + "countTxt"));
		Host.Click(Detail + "okBtn");
		Assert.False(Host.Active("UI Root/MallPanel/MallDetailPanel"));
		// Three items at 30 gold each cost 90, so gold goes from 500 to 410 and the remaining
		// limit from 5 to 2.
		Assert.True(Host.Wait(() => BaseData.Data.mall.getBuyCount(1) == 3));
		Assert.Equal("Left: 2", Texts(Rows, "limitSign/limitTxt")[1]);
		Assert.Equal(410, BaseData.Data.role.gold);
		// The purchase must reach the server exactly once, with the id and the count chosen in the
		// detail panel.
		Assert.Equal(1, Count(server.Received, line => line == "Mall_buy {\"id\":1,\"num\":3}"));

		Host.Click("UI Root/MallPanel/backBtn");
		Assert.False(Host.Active("UI Root/MallPanel"));
		Assert.True(Host.Active("UI Root/IndexPanel"));
	}

	[Fact]
	public void MallCostTurnsRedPastTheGoldAndTheServerRefusesIt()
	{
		EnterGame();
		Host.Open("MallPanel");
		Host.Click("UI Root/MallPanel/btn3");
		const string Rows = "UI Root/MallPanel/list/Grid";
		Assert.Equal(new[] { "Hero card: Green Archer", "Big exp potion" }, Texts(Rows, "nameTxt"));
		UI.Click(Host.Find(Rows).transform.GetChild(1).Find("useBtn").gameObject);
		const string Detail = "UI Root/MallPanel/MallDetailPanel/";
		// The count reached after a 2 s hold is not fixed, so the test only requires that count *
		// 15 passes the 500 gold. For example, 34 items give 510, and the cost label then switches
		// from the green colour tag to the red one.
		Hold(Detail + "addBtn", 2);
		int count = int.Parse(Host.Text(Detail + "countTxt"));
		Assert.True(count * 15 > 500);
		Assert.Equal("[ff0000]" + count * 15 + "[-]/500", Host.Text(Detail + "costTxt"));
		// The client still sends the order. The server's refusal appears as the only tip, and the
		// gold stays at 500.
		Host.Click(Detail + "okBtn");
		Assert.True(Host.Wait(() => Tips().Length > 0));
		Assert.Equal(new[] { "Not enough gold." }, Tips());
		Assert.Equal(500, BaseData.Data.role.gold);
	}

	[Fact]
	public void LuckyCatKnocksFreeThenAsksForDiamonds()
	{
		EnterGame();
		Host.Open("FortuneCatPanel");
		const string Cat = "UI Root/FortuneCatPanel/";
		Assert.Equal("Lv.1", Host.Text(Cat + "levelTxt"));
		Assert.Equal("Free knocks left: 3", Host.Text(Cat + "freeTxt"));
		Assert.Equal("x200", Host.Text(Cat + "di/nowTxt"));
		Assert.Equal(0, Host.Find(Cat + "lineBar").GetComponent<UISprite>().fillAmount);
		BoxCollider drum = Host.Find(Cat + "dagu").GetComponent<BoxCollider>();

		// A knock disables the drum's collider until the knock finishes. A click made in that time
		// is expected to report failure, so knocks cannot overlap.
		Host.Click(Cat + "dagu");
		Assert.False(drum.enabled);
		Assert.False(Host.Click(Cat + "dagu"));
		Assert.True(Host.Wait(() => drum.enabled));
		Assert.Equal("Free knocks left: 2", Host.Text(Cat + "freeTxt"));
		// One free knock moves the bar from 0 to 0.5 and shows +500 in the diamond display.
		Assert.Equal(0.5f, Host.Find(Cat + "lineBar").GetComponent<UISprite>().fillAmount);
		Assert.Equal("+500", Host.Text("UI Root/DiamondShow/numTxt"));

		// The second knock fills the bar and levels the cat up to Lv.2 with multiplier x10. The
		// third uses the last free knock and is expected to crit, after which the label switches
		// to the paid price.
		Host.Click(Cat + "dagu");
		Assert.True(Host.Wait(() => Host.Active(Cat + "CatLevelUpPanel")));
		Assert.Equal("Lv.2", Host.Text(Cat + "CatLevelUpPanel/levelTxt"));
		Assert.Equal("x10", Host.Text(Cat + "CatLevelUpPanel/numTxt"));
		Assert.True(Host.Wait(() => drum.enabled));
		Host.Click(Cat + "dagu");
		Assert.True(Host.Wait(() => Host.Active(Cat + "showTxt")));
		Assert.Equal("Crit x2!", Host.Text(Cat + "showTxt"));
		Assert.True(Host.Wait(() => drum.enabled));
		Assert.Equal("Next knock: 20 Gold", Host.Text(Cat + "freeTxt"));
		Assert.True(Host.Wait(() => !Host.Active(Cat + "showTxt"), 3));

		// The knock count is taken before the paid attempt. Refusing the dialog must send nothing
		// even after 1 s, and accepting must send exactly one more knock, taking gold from 500 to
		// 480.
		int knocks = Count(server.Received, line => line.StartsWith("ActNeko_knock"));
		Host.Click(Cat + "dagu");
		Assert.Equal("Spend 20 diamonds to knock the drum?", Host.Text("Dialog/contentTxt"));
		Host.Click("Dialog/noBtn");
		Engine.Run(1);
		Assert.Equal(knocks, Count(server.Received, line => line.StartsWith("ActNeko_knock")));
		Host.Click(Cat + "dagu");
		Host.Click("Dialog/yesBtn");
		Assert.True(Host.Wait(() => BaseData.Data.role.gold == 480));
		Assert.Equal(knocks + 1, Count(server.Received, line => line.StartsWith("ActNeko_knock")));

		// The tooltip is shown only while the help button is held and is cleared on release.
		UI.Press(Host.Find(Cat + "tipBtn"), true);
		Assert.StartsWith("Knock the drum", UI.Tooltip);
		UI.Press(Host.Find(Cat + "tipBtn"), false);
		Assert.Null(UI.Tooltip);
	}

	[Fact]
	public void GiftCodePanelShowsInvitesRedeemsAndCopies()
	{
		EnterGame();
		Host.Open("InputKeyPanel");
		const string Panel = "UI Root/InputKeyPanel/";
		// Three reward items are filled in, and the fourth slot stays hidden.
		Assert.Equal(new[] { "50", "1000", "2" }, Enumerable.Range(1, 3).Select(i => Host.Text(Panel + "grid/item" + i + "/countTxt")));
		Assert.False(Host.Active(Panel + "grid/item4"));
		Assert.Equal("Invite friends: rewards when they reach Lv.10", Host.Text(Panel + "descTxt"));
		string code = BaseData.Data.activity.inviteInfo.code;
		// The invite code shown and stored on the client must match the one the server holds for
		// this role.
		Assert.Equal(server.Get(BaseData.Data.role.role_name).inviteCode, code);
		Assert.Equal(code, Host.Find(Panel + "keyTxt").GetComponent<UIInput>().value);
		Assert.Equal("Invited: 0/20", Host.Text(Panel + "getTxt"));

		// With nothing typed, the request still goes out with an empty id and the server answers
		// with an error tip. The 2.1 s runs between steps let each tip go away, so the
		// single-element Tips checks see only the newest tip.
		Host.Click(Panel + "keyBtn");
		Assert.True(Host.Wait(() => Tips().Length > 0));
		Assert.Equal(new[] { "Invalid gift code." }, Tips());
		Assert.Equal(1, Count(server.Received, line => line == "ActGift_fetch {\"id\":\"\"}"));
		Engine.Run(2.1f);

		Host.Type(Panel + "cdkeyTxt", "GIFT2026");
		Host.Click(Panel + "keyBtn");
		// The input box is cleared as soon as the code is submitted, before any reply arrives. The
		// gift then adds 50 gold, making 550.
		Assert.Equal("", Host.Find(Panel + "cdkeyTxt").GetComponent<UIInput>().value);
		Assert.True(Host.Wait(() => Tips().Length > 0));
		Assert.Equal(new[] { "Gift received" }, Tips());
		Assert.Equal(550, BaseData.Data.role.gold);
		Engine.Run(2.1f);

		Host.Click(Panel + "copyBtn");
		Assert.Equal(code, GUIUtility.systemCopyBuffer);
		Assert.Equal(new[] { "Invite code copied" }, Tips());
	}

	[Fact]
	public void LuckyShareSharesTheEventImageAndClaimsTheReward()
	{
		EnterGame();
		LuckySharePanel panel = Host.Find("UI Root/LuckySharePanel").GetComponent<LuckySharePanel>();
		// The panel is shown directly with share info rather than opened by path. One engine step
		// lets it fill its labels, and the gold:20 resource appears as 20 and later as 500 + 20 =
		// 520.
		panel.show(new ActivityData.ShareInfo { id = 7, desc_1 = "Share the event", desc_2 = "with a friend", res = "gold:20" });
		Engine.Step();
		const string Panel = "UI Root/LuckySharePanel/";
		Assert.Equal("Share the event", Host.Text(Panel + "descTxt1"));
		Assert.Equal("20", Host.Text(Panel + "descTxt3/numTxt"));
		Host.Click(Panel + "weChatBtn");
		Assert.Equal((PlatformType.WeChat, BaseData.Data.activity.shareData.image, "Wonderful"), Share.Shared.Last());
		Assert.True(Host.Wait(() => BaseData.Data.role.gold == 520));
		Assert.Equal(1, Count(server.Received, line => line == "ActShare_reward {\"id\":7}"));

		// The share answer is switched to Fail and then Cancel, and the image is finally cleared.
		// Each attempt must add its own tip, in that order.
		Share.Answer = ResponseState.Fail;
		Host.Click(Panel + "appBtn");
		Assert.Equal(PlatformType.WeChatMoments, Share.Shared.Last().platform);
		Share.Answer = ResponseState.Cancel;
		Host.Click(Panel + "appBtn");
		BaseData.Data.activity.shareData.image = null;
		Host.Click(Panel + "weChatBtn");
		Assert.Equal(new[] { "Sharing failed", "Sharing cancelled", "Nothing to share yet" }, Tips());

		Host.Click(Panel + "smallCloseBtn");
		Assert.False(Host.Active("UI Root/LuckySharePanel"));
	}

	[Fact]
	public void DailyShareMakesTheImageSharesItAndClaimsTheReward()
	{
		EnterGame();
		Host.Open("ShareTipPanel");
		const string Panel = "UI Root/ShareTipPanel/";
		Assert.Equal("Not shared today", Host.Text(Panel + "dayTxt"));
		Assert.Equal("20", Host.Text(Panel + "numTxt"));
		// Confirming renders the share image to Share/1.jpg under the persistent data path and
		// shares it to Moments. A file starting with bytes FF D8 is a JPEG, since that is the JPEG
		// start-of-image marker.
		Host.Click(Panel + "okBtn");
		Assert.True(Host.Wait(() => Share.Shared.Count > 0));
		string image = Application.persistentDataPath + "/Share/1.jpg";
		byte[] jpg = File.ReadAllBytes(image);
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
		Assert.Equal((PlatformType.WeChatMoments, image, "Wonderful"), Share.Shared.Last());
		Assert.True(Host.Wait(() => BaseData.Data.role.share2 == 1));
		Assert.Equal(520, BaseData.Data.role.gold);
		// Once the daily share is rewarded, the temporary object used to draw the picture must be
		// gone.
		Assert.Null(Host.Find("GUISharePic"));

		Host.Click(Panel + "closeBtn");
		Host.Open("ShareTipPanel");
		// Reopening the panel reads the updated share state and shows a one-day streak.
		Assert.Equal("1 days in a row", Host.Text(Panel + "dayTxt"));
	}

	[Fact]
	public void SeasonRanksShowTheDescriptionsTheTopRowsAndTheOwnScore()
	{
		string name = EnterGame();
		// The score is set on the server's copy of the role before the panel opens, so the panel's
		// request returns it.
		server.Get(name).role.score = 100;
		Host.Open("WowSeasonPanel");
		const string Panel = "UI Root/WowSeasonPanel/";
		Assert.Equal("Season 1", Host.Text(Panel + "titleTxt"));
		Assert.Equal("The season ends on Sunday at 22:00.", Host.Text(Panel + "balanceTimeTxt"));
		// Builds the path of rank row i. Rows 1 to 3 show a rank image, and later rows show the
		// rank as a number instead.
		string Row(int i) { return Panel + "bg/from/Sprite" + i + "/rank" + i + "Obj/"; }
		Assert.True(Host.Active(Row(1) + "rankImg"));
		Assert.False(Host.Active(Row(1) + "rankLabel"));
		Assert.Equal("rank1", Host.Find(Row(1) + "rankImg").GetComponent<UISprite>().spriteName);
		Assert.Equal("900", Host.Text(Row(1) + "grade"));
		Assert.Equal("100", Host.Text(Row(1) + "Grid/ItemBox1/countTxt"));
		Assert.False(Host.Active(Row(4) + "rankImg"));
		Assert.Equal("4", Host.Text(Row(4) + "rankLabel"));
		Assert.Equal(name, Host.Text(Row(4) + "unionName"));
		Assert.Equal("100", Host.Text(Row(6) + "grade"));

		// The detail button swaps the ranking page for the description page, which shows the same
		// text as the summary label. The return button restores the ranking page.
		Host.Click(Panel + "bg/detBtn");
		Assert.False(Host.Active(Panel + "bg"));
		Assert.Equal(Host.Text(Panel + "bg/excal/excalTxt"), Host.Text(Panel + "bg2/Scroll View/MsgTxt"));
		Host.Click(Panel + "bg2/returnBtn");
		Assert.True(Host.Active(Panel + "bg"));
	}
}
