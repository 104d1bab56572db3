/*
 * Checks shared game rules on a fresh engine: config-table lookups by int and string key, the
 * language table's templates and fallbacks, RoleData's JSON mapping and bound callbacks, and how
 * the socket treats an error reply. EnterGame from the GameTest base logs a new role into Index
 * first wherever the tables or the socket are needed.
 */
using System.Collections;
using EngineHost;
using LitJson;
using Xunit;

/// <summary>The shared rules: the config tables, the language table, json2info and the reply dispatch.</summary>
public class CoreTests : GameTest
{
	[Fact]
	public void ConfigTablesAnswerIntAndStringKeysAndNullWhenMissing()
	{
		EnterGame();
		CacheData cache = CacheData.Instance;
		// Both the int key and the string key reach the very same row object.
		Assert.Same(cache.LoadingTipsList[0], cache.LoadingTipsList["0"]);
		// A missing id answers null rather than throwing.
		Assert.Null(cache.HeroList[777]);
		Assert.Equal(21, CacheData.Tables.Length);
		Assert.Equal("3", ((setting_info)cache.SettingInfo["act_neko_free"]).value);
		Assert.Equal("coin:1000", cache.getUpgradeByQuality(3, 1).extra_req);
		// A quality and level pair that is not in the table gives null, while quality 3 at level 1
		// carries the coin requirement.
		Assert.Null(cache.getUpgradeByQuality(3, 6));
		// Traced pairs: (100, 50) reads Easy, (100, 90) Even and (100, 120) Hard, and (0, 1) also
		// reads Hard.
		Assert.Equal(new[] { "Easy", "Even", "Hard", "Hard" },
			new[] { cache.getDescByCpi(100, 50), cache.getDescByCpi(100, 90), cache.getDescByCpi(100, 120), cache.getDescByCpi(0, 1) });
	}

	[Fact]
	public void LanguageKeepsTemplatesFormatsItsOwnArgumentsAndFallsBack()
	{
		Start();
		Language language = UnitySingleton<GameManager>.Instance.Language;
		// With an empty second argument the template comes back raw, placeholder included.
		Assert.Equal("Account: {0}", language.GetString("LoginMain.userTxt", string.Empty));
		// The key is looked up exactly as written, trailing space and all.
		Assert.Equal("Player", language.GetString("ServerSelectPanel.stone ", string.Empty));
		// Both arguments, 7 and "1", are substituted into the template.
		Assert.Equal("Your place in the queue: 7, about 1 min", language.GetString("WaitingPanel.numTxt", 7, "1"));
		// An unknown key with no fallback returns the key itself, and with a fallback it returns
		// the fallback.
		Assert.Equal("No.Such.Key", language.GetString("No.Such.Key"));
		Assert.Equal("fallback", language.GetString("No.Such.Key", "fallback"));
	}

	[Fact]
	public void Json2InfoMapsNestedRowsAndInitDataSetsOnlyWhatCame()
	{
		RoleData role = new RoleData { gold = 7, role_name = "kept" };
		object seen = null;
		// With the last argument true, the callback fires at once with the current value 7.
		role.bind("gold", value => seen = value, true);
		Assert.Equal(7, seen);
		// Only fields present in the JSON change: role_name keeps "kept", the unknown key is
		// ignored, and 5000000000 is past int range so coin holds it as a long.
		role.initData(JsonMapper.ToObject("{\"gold\":9,\"coin\":5000000000,\"unknown\":1}"));
		// A seen value of 9 shows the binding also fires when initData updates gold.
		Assert.Equal(new object[] { 9, 5000000000L, "kept", 9 }, new object[] { role.gold, role.coin, role.role_name, seen });
		Assert.True(role.Init);
		NoticeInfo info = role.json2info<NoticeInfo>(JsonMapper.ToObject("{\"list\":[{\"title\":\"t\",\"time\":5}]}"));
		Assert.Equal(5, info.list[0].time);
		Assert.Null(role.json2info<NoticeInfo>(null));
	}

	[Fact]
	public void AnErrorReplyShowsItsMessageAndSkipsTheCallbacks()
	{
		EnterGame();
		int calls = 0;
		GameSocket socket = UnitySingleton<GameSocket>.Instance;
		socket.addCallBack(Protocol.CMD.RoleHero_sell, msg => calls++);
		JsonData data = new JsonData();
		data["pid"] = 1;
		// Selling hero 1 fails on the server, so the reply's message appears as a tip and no
		// callback runs.
		socket.Send(Protocol.CMD.RoleHero_sell, data);
		Assert.True(Host.Wait(() => Tips().Length > 0));
		Assert.Equal(new[] { "The leader cannot be sold." }, Tips());
		data["pid"] = 6;
		// Hero 6 sells, so the registered callback adds 1 and the per-call one adds 10.
		socket.Send(Protocol.CMD.RoleHero_sell, data, msg => calls += 10);
		Assert.True(Host.Wait(() => calls > 0));
		Engine.Run(0.2f);
		// Selling 6 again fails because it is gone, and calls stays at 11: neither callback ran a
		// second time.
		socket.Send(Protocol.CMD.RoleHero_sell, data);
		Assert.True(Host.Wait(() => Tips().Length > 1));
		Assert.Equal(11, calls);
		Assert.Null(BaseData.Data.hero.getHeroInfo(6));
	}
}
