/*
 * Feeds each data class server-style JSON and checks what it builds: bag grouping and merges, mall
 * buy counts, arena rewards across inits, battle teams and end callbacks, league and league-war
 * lists and shares, several smaller lists, item props, server status strings, and login tokens and
 * signs. Json turns single quotes into double ones so the JSON can be written inline. The
 * constructor logs in only while Res.hasCache is false, because the classes read the config tables
 * a login loads. Tests that find the cache already filled skip that login.
 */
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EngineHost;
using LitJson;
using Xunit;

/// <summary>The data classes fed with the server's JSON (single quotes stand for double ones), on the config tables of a login.</summary>
public class DataTests : GameTest
{
	public DataTests()
	{
		if (!Res.hasCache) {
			EnterGame();
		}
	}

	/// <summary>
	/// Gives the lower-case hex MD5 of the UTF-8 bytes, the form the token and sign checks below
	/// compare against.
	/// </summary>
	static string Md5(string text)
	{
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
	}

	static JsonData Json(string json)
	{
		// Every single quote becomes a double quote, so a \' inside a value turns into \", an
		// escaped quote in the JSON.
		return JsonMapper.ToObject(json.Replace('\'', '"'));
	}

	[Fact]
	public void BagGroupsItemsCountsThemAndChecksMerges()
	{
		BagData bag = BaseData.Data.bag;
		bag.initData(Json("{'max':200,'list':{'1':{'id':1,'sysid':'card_101','num':8,'flag':0},'2':{'id':2,'sysid':'exp1','num':5,'flag':0},"
			+ "'3':{'id':3,'sysid':'exp2','num':7,'flag':0},'4':{'id':4,'sysid':'card_101','num':2,'flag':1},'5':{'id':5,'sysid':'shard_1','num':1,'flag':0}}}"));
		Assert.Equal(200, bag.max);
		// Five entries come in but only four land in itemList, because entry 4 has flag 1 and goes
		// to flagList instead.
		Assert.Equal(4, bag.itemList.Count);
		Assert.Same(bag.getFlagItem(4), bag.flagList[4]);
		// card_101 counts 8, because the flagged stack of 2 is left out.
		Assert.Equal(8, bag.getItemCount("card_101"));
		// A repeated id is counted once: exp1 5 plus exp2 7 gives 12, not 17.
		Assert.Equal(12, bag.getItemCount(new[] { "exp1", "exp2", "exp1" }));
		Assert.True(bag.getItemHas("exp2", 7));
		Assert.False(bag.getItemHas("exp2", 8));
		// "exp" matches both exp1 and exp2, so this lookup is not an exact match.
		Assert.Equal(2, bag.getItemBySysId("exp").Count);
		Assert.Equal(4, bag.getItemByType(ItemInfo.TypeNotEquip).Count);
		// This returns 1 while exp1 and exp2 are both held, and 0 once exp2 has been deleted.
		Assert.Equal(1, bag.showFoodTip());
		// one shard short: three times the missing one is asked of a merge, and shards have no recipe
		Assert.False(bag.getItemMergy("card_101"));
		// Re-adding id 4 with flag 0 moves it out of flagList and into the count, so 8 plus 2
		// gives 10.
		bag.addItem(Json("{'id':4,'sysid':'card_101','num':2,'flag':0}"));
		Assert.Equal(10, bag.getItemCount("card_101"));
		Assert.Null(bag.getFlagItem(4));
		// Shard stack 5 now arrives with num 2, which is enough for the merge.
		bag.addItem(Json("{'id':5,'sysid':'shard_1','num':2,'flag':0}"));
		Assert.True(bag.getItemMergy("card_101"));
		bag.delItem(3);
		Assert.Equal(0, bag.showFoodTip());
		Assert.Single(bag.getItemByType(ItemInfo.TypeFood));
		// Flag 1 on an existing stack takes it out of the counted items, so exp1 now counts 0.
		bag.addItem(Json("{'id':2,'sysid':'exp1','num':5,'flag':1}"));
		Assert.Equal(0, bag.getItemCount("exp1"));
	}

	[Fact]
	public void MallCountsReplaceRatherThanAdd()
	{
		MallData mall = BaseData.Data.mall;
		// A count given as the string '3' and one given as the number 1 both parse.
		mall.initData(Json("{'logs':{'1':'3','101':1}}"));
		mall.init();
		Assert.True(mall.Init);
		Assert.Equal(3, mall.getBuyCount(1));
		Assert.Equal(0, mall.getBuyCount(2));
		// addBuyCount replaces the count: 3 becomes 5, not 8, and an id not seen before starts at
		// the given 1.
		mall.addBuyCount(1, 5);
		mall.addBuyCount(2, 1);
		Assert.Equal(new[] { 5, 1 }, new[] { mall.getBuyCount(1), mall.getBuyCount(2) });
	}

	[Fact]
	public void ArenaKeepsTheRewardOnAFreshInit()
	{
		ArenaData arena = new ArenaData();
		arena.initData(Json("{'rank':3,'list':[{'uid':'1','role_name':'a','rank':1},{'uid':'2','role_name':'b','rank':2}],'reward':{'id':1,'rank':2,'done':0}}"));
		arena.init();
		Assert.Equal(2, arena.membersList.Count);
		Assert.True(arena.getCanReward());
		arena.initData(Json("{'list':[{'uid':'3'}],'reward':{'id':1,'rank':2,'done':1}}"));
		// init(true) rebuilds the members from the new list but keeps the earlier reward, so done
		// 1 is not yet in effect.
		arena.init(true);
		Assert.Single(arena.membersList);
		Assert.True(arena.getCanReward());
		// A plain init reads the reward again, and done 1 leaves nothing to claim.
		arena.init();
		Assert.False(arena.getCanReward());
		arena.initRank(Json("[{'uid':'9','rank':1,'cpi':500}]"));
		arena.initLogs(Json("[{'uid':'9','oldrank':4,'newrank':2,'win':1}]"));
		// An entry with no value defaults to 0.
		arena.initContributeList(Json("[{'id':1,'value':20},{'id':2}]"));
		arena.initShopList(Json("[{'id':3,'max':5}]"));
		Assert.Equal(500, ((ArenaData.RankList)arena.rankList[0]).cpi);
		Assert.Equal(2, ((ArenaData.ReplayList)arena.logList[0]).newrank);
		Assert.Equal(new[] { 20, 0 }, arena.contributeList.Select(item => item.value));
		Assert.Equal(5, arena.shopList[0].max);
	}

	[Fact]
	public void BattleSplitsHeroesByTeamReadsTablesAndRunsCallbacks()
	{
		BattleData battle = BaseData.Data.battle;
		battle.initData(Json("{'winner':1,'type':5,'team':[{'index':1},{'index':2}],'hero':[{'index':1,'teamid':1,'sysid':101,'npc':0},"
			+ "{'index':2,'teamid':2,'sysid':201,'npc':1},{'index':3,'teamid':3,'sysid':999,'npc':1}],"
			+ "'action':[{'id':1,'count':1,'data':{'effects':'{\\'2\\':{\\'hp\\':-30}}'},'to':[{'id':2,'damage':30}]},{'id':2,'count':2,'to':[]}]}"));
		battle.initBattle();
		// Traced: hero 1 (teamid 1) is team 0, heroes 2 and 3 (teamids 2 and 3) are both team 1,
		// and index 4, which is not present, gives -1.
		Assert.Equal(new[] { 0, 1, 1, -1 }, new[] { 1, 2, 3, 4 }.Select(battle.getTeamByHero));
		// npc 0 is read from the hero table and npc 1 from the monster table; sysid 999 is missing
		// there, so its sound is null and a log line names it.
		Assert.Equal(1, battle.getHeroInfo(1).weapon_type);
		Assert.Equal("slime_attack", battle.getHeroInfo(2).sound_attack);
		Assert.Null(battle.getHeroInfo(3).sound_attack);
		Assert.Contains("无法在缓存读取到怪物->999", Engine.Log);
		// The effects field is a JSON string inside the JSON, and it parses into per-hero entries
		// keyed by hero id.
		BattleData.Action first = (BattleData.Action)battle.getRoundAction(1)[0];
		Assert.Equal(-30, ((BattleData.Effect_hero)first.data.heroList[2]).hp);
		Assert.Equal(30, first.toInfo[0].damage);
		// An empty to array leaves toInfo null rather than empty.
		Assert.Null(((BattleData.Action)battle.getRoundAction(2)[0]).toInfo);

		// a battle that ends with no callback ever added
		new BattleData().showCallBack();
		int typed = 0, fallback = 0;
		// A callback registered for type 999 still runs when the battle's type 5 has none, and
		// winner 1 adds 1.
		battle.addBattleCallback(999, winner => fallback += winner);
		battle.showCallBack();
		// Once a type-5 callback exists, the next showCallBack runs only that one, so both
		// counters end at 1.
		battle.addBattleCallback(5, winner => typed += winner);
		battle.showCallBack();
		Assert.Equal(new[] { 1, 1 }, new[] { typed, fallback });
	}

	[Fact]
	public void LeagueFillsTheSixGoddessesAndReplacesItsLists()
	{
		LeagueData league = new LeagueData();
		// Seven entries result although only ids 2 and 8 came in. Slot 2 takes level 3, and slot
		// 6, which is absent from the JSON, gets level 0.
		league.initGodness(Json("{'list':{'a':{'id':2,'level':3},'b':{'id':8,'level':1}}}"));
		Assert.Equal(7, league.godnessList.Count);
		Assert.Equal(3, ((LeagueData.Godness)league.godnessList[2]).level);
		Assert.Equal(0, ((LeagueData.Godness)league.godnessList[6]).level);
		league.initMembers(Json("{'list':[{'uid':'1','pos':2},{'uid':'2'}]}"));
		// A second initMembers replaces the list, so only uid 3 remains.
		league.initMembers(Json("{'list':[{'uid':'3'}]}"));
		league.initPosition(Json("{'list':[{'uid':'1','order':4}]}"));
		league.initLogs(Json("{'list':[{'msg':'hi','time':'1'}]}"));
		Assert.Equal("3", ((LeagueData.MemberInfo)league.memberList.Cast<object>().Single()).uid);
		Assert.Equal(4, ((LeagueData.Position)league.posList[0]).order);
		Assert.Equal("hi", ((LeagueData.Message)league.logList[0]).msg);
	}

	[Fact]
	public void LeagueWarSharesCitiesAndKillsAboveTheFactionBonus()
	{
		LeagueWarData war = new LeagueWarData();
		war.initData(Json("{'name1':'Red','longname1':'Red Hand','map':[{'id':2,'status':0,'defend':2},{'id':1,'status':1,'defend':1,'attack':2,'defend_kill':'30','attack_kill':'70'},"
			+ "{'id':3,'status':1,'defend':2,'attack':1,'defend_kill':'30','attack_kill':'70'}],'members':[{'uid':'7'}]}"));
		war.init();
		// init sorts mapList by id, so 2, 1, 3 becomes 1, 2, 3.
		Assert.Equal(new[] { 1, 2, 3 }, war.mapList.Cast<LeagueWarData.Map>().Select(map => map.id));
		// The shares count defenders: league 1 holds one city of three and league 2 holds two,
		// giving 33.3 and 66.7.
		Assert.Equal(100 / 3f, war.getPer1, 3);
		Assert.Equal(200 / 3f, war.getPer2, 3);
		LeagueWarData.Map held = (LeagueWarData.Map)war.mapList[0], taken = (LeagueWarData.Map)war.mapList[2];
		// Kills of 30 against 70 come out 37/63 where league 1 defends and 24/76 where it attacks,
		// so the raw split is shifted toward league 1 in both cases.
		Assert.True(held.selfOldCity);
		Assert.Equal(new[] { 37f, 63f }, new[] { held.defend_per, held.attack_per });
		Assert.False(taken.selfOldCity);
		Assert.Equal(new[] { 76f, 24f }, new[] { taken.attack_per, taken.defend_per });
		// Only the two status-1 cities, 1 and 3, are battles.
		Assert.Equal(2, war.battleList.Count);
		Assert.Single(war.memberList);
		Assert.Equal("Red", war.getLeagueName(1, true));
		// An unknown league number gives an empty name.
		Assert.Equal("", war.getLeagueName(4, true));
		Assert.Equal("[ff6441]b[-]", war.getLeagueColorStr(2, "b"));
		war.initLandAward(Json("{'res':{'c1':{'h1':'gold:1'},'c3':{'h2':'gold:3'}},'city':{'c2':{'h4':9}}}"));
		Assert.Equal("gold:3", war.getResByType(2, 7));
		Assert.Equal("", war.getResByType(5, 1));
		// Traced: getCityByType(4, 2) reads city c2, entry h4, which holds 9.
		Assert.Equal(9, war.getCityByType(4, 2));
		// a battle just begun: no kills on either side
		war.initData(Json("{'map':[{'id':1,'status':1,'defend':1,'attack':2,'defend_kill':'0','attack_kill':'0'}]}"));
		war.init();
		LeagueWarData.Map begun = (LeagueWarData.Map)war.battleList.Cast<object>().Single();
		Assert.Equal(new[] { 55f, 45f }, new[] { begun.defend_per, begun.attack_per });
	}

	[Fact]
	public void MazeMergyMagicAdventureBbsAndLevelGiftsReadTheirLists()
	{
		MazeData maze = new MazeData();
		maze.initData(Json("{'id':2,'events':[{'row':1,'col':2,'id':5}],'donelist':{'3':1},'event_cfgs':[{'event_des':'a#b#c','cpi':10,'model':'m','model_left':''}]}"));
		maze.init();
		// nowInfo is set from the JSON's id.
		Assert.NotNull(maze.nowInfo);
		Assert.Equal(2, ((MazeData.GridEvent)maze.eventsList[0]).col);
		// Values in donelist come back as strings, so 1 reads as "1".
		Assert.Equal("1", maze.doneList["3"]);
		Assert.Equal(10, ((fb_event)maze.eventCfgList[0]).cpi);

		MergyData mergy = BaseData.Data.mergy;
		mergy.initData(Json("{'item':{'1':{'sysid':'x','price':5,'item_info':{'sysid':'card_101','num':1}}}}"));
		mergy.init();
		// item_info becomes an ItemInfo whose baseInfo is filled from the card table.
		Assert.Equal("Red Knight card", ((MergyData.MergyItem)mergy.changeList[0]).item_info.baseInfo.name);
		mergy.initTavernInfo(Json("{'players':{'12':{'id':1,'price':3}},'negotiate':{'4':{'id':9}}}"));
		mergy.tavernInfo.init();
		// A tavern player takes its uid from the dictionary key (12). A negotiate entry is indexed
		// by its key (4) and takes its uid from id (9).
		Assert.Equal(12, ((MergyData.THeroInfo)mergy.tavernInfo.playersList[0]).uid);
		Assert.Equal(9, ((MergyData.THeroInfo)mergy.tavernInfo.negotiateList[4]).uid);
		// Builds twelve entries, '1_1' through '4_3', each with key i and value j.
		string map = string.Join(",", Enumerable.Range(1, 4).SelectMany(i => Enumerable.Range(1, 3).Select(j => "'" + i + "_" + j + "':{'key':" + i + ",'value':" + j + "}")));
		mergy.initMapList(Json("{" + map + "}"));
		Assert.Equal(3, ((MergyData.Map)mergy.MapList["4_3"]).value);

		MagicData magic = new MagicData();
		magic.initData(Json("{'list':{'7':1,'9':1}}"));
		magic.init();
		magic.init();
		// After two init calls, id still reads 2, matching the two entries.
		Assert.Equal(2, magic.id);
		// getHas answers the id as a string when it is held and an empty string otherwise.
		Assert.Equal(new[] { "7", "" }, new[] { magic.getHas("7"), magic.getHas("8") });

		AdventureData adventure = new AdventureData();
		adventure.initData(Json("{'current':{'id':1,'events':{'2':1,'3':1}}}"));
		adventure.init();
		// nowMain is the very row of the main table for current id 1.
		Assert.Same(CacheData.Instance.mainList[1], adventure.nowMain);
		Assert.Equal(3, adventure.getCrossCount());
		Assert.Null(adventure.getAreaInfo(1));

		BBSData bbs = new BBSData();
		bbs.initNewList(Json("[{'id':1,'msg':'a'},{'id':2,'msg':'b'}]"));
		bbs.initHotList(Json("[{'id':3,'like':9}]"));
		// The new list keeps both messages, and the hot list's like count is read through.
		Assert.Equal(new[] { 2, 9 }, new[] { bbs.newList.Count, ((BBSData.Msg)bbs.hotList[0]).like });

		LevelGiftData gifts = new LevelGiftData();
		gifts.initData(Json("{'list':[{'id':1},{'id':2}]}"));
		Assert.Equal(2, gifts.list.Length);
	}

	[Fact]
	public void ItemsServersLoginMessagesAndSigns()
	{
		ItemInfo.Major major = ItemInfo.parseProp("atk:10;hp:5;luck:3");
		// Only hp and atk come back as props; luck is dropped.
		Assert.Equal(new object[] { "hp", "atk" }.OrderBy(key => key), ItemInfo.getProps(major).Keys.Cast<object>().OrderBy(key => key));
		// null props give an empty map.
		Assert.Empty(ItemInfo.getProps(null));
		// An unknown base id still yields an ItemInfo, with a null baseInfo.
		Assert.Null(ItemInfo.createItemInfoByBaseId("nothing").baseInfo);

		Assert.Equal("Open", ServerInfo.getStatusStr("1", "1", null));
		// Status "3" reads as opening soon when the date is today and as busy for a past date.
		Assert.Equal("Opening soon", ServerInfo.getStatusStr("3", "2", DateTime.Now.ToString("yyyy-MM-dd")));
		Assert.Equal("Busy", ServerInfo.getStatusStr("3", "2", "2020-01-01"));
		Assert.Equal("[FFFF00] ❤[-]", ServerInfo.getStatusStr("1", "4", null));
		Assert.Equal(new[] { "", "newmark", "maintainmark" }, new[] { ServerInfo.getStatusIconStr("2", "1"), ServerInfo.getStatusIconStr("2", "2"), ServerInfo.getStatusIconStr("1", "3") });

		LoginMsg login = new LoginMsg { userName = "Bob" };
		DateTime now = DateTime.Now;
		// The token is built when it is read, from the name, the year, a two-digit month, an
		// unpadded day and a fixed suffix, then hashed; setting token overrides it.
		Assert.Equal(Md5("Bob" + now.Year + now.Month.ToString("00") + now.Day + "YOUR_SIGN_SECRET"), login.token);
		login.token = "t";
		Assert.Equal("t", login.token);
		Assert.Equal(App.bundleIdentifier, login.package);
		// the value lower-cased, then salted, the first four hex digits
		string date = now.Year + now.Month.ToString("00") + now.Day;
		Assert.Equal(Md5("bob" + date + "YOUR_SIGN_SECRET").Substring(0, 4), TakenTools.getSign("BOB" + date));
	}
}
