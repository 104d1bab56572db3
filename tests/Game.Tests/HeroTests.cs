/*
 * Drives the hero screens through the UI host on a freshly logged-in role: the formation and
 * line-up panels, selling from the bench, the awakening list and its filter, evolution costs, and
 * the skill and stone boxes. Names reads each row's nameTxt label under a grid, and Row picks one
 * child by index, so the assertions follow the order each panel sorts its rows. Placing, selling
 * and upgrading show up only once the server's reply has arrived, hence the Host.Wait calls. One
 * test edits the server's copy of the role before logging in, to reach the short-of-money and
 * maximum-level states.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

/// <summary>Formation, line-up, awakening list, evolution, skill and stone boxes.</summary>
public class HeroTests : GameTest
{
	static string[] Names(string rows)
	{
		Transform grid = Host.Find(rows).transform;
		// Each child must have a nameTxt child carrying a UILabel, and the result keeps the grid's
		// child order.
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find("nameTxt").GetComponent<UILabel>().text).ToArray();
	}

	static GameObject Row(string rows, int index)
	{
		return Host.Find(rows).transform.GetChild(index).gameObject;
	}

	[Fact]
	public void FormationShowsSlotsAndTheBenchAndRefreshesOnPlacingAndSelling()
	{
		EnterGame();
		Host.Open("FormationPanel");
		const string Panel = "UI Root/FormationPanel/", Bench = Panel + "scroll/Grid";
		// Slot 5 is open while slots 6 and 11 show their lock.
		Assert.False(Host.Active(Panel + "fbg/FormationItem5/lockImg"));
		Assert.True(Host.Active(Panel + "fbg/FormationItem6/lockImg"));
		Assert.True(Host.Active(Panel + "fbg/FormationItem11/lockImg"));
		Assert.Equal("[00c0ff]Red Knight[-]", Host.Text(Panel + "fbg/FormationItem1/nameTxt"));
		Assert.Equal("120", Host.Text(Panel + "fbg/FormationItem1/cpiTxt"));
		Assert.Equal("", Host.Text(Panel + "fbg/FormationItem4/nameTxt"));
		// The bench lists the three heroes that are not placed, in this panel's order.
		Assert.Equal(new[] { "[00c0ff]Grey Monk[-] Lv.1", "[c000ff]Gold Lancer[-] Lv.1", "[00ff00]Brown Scout[-] Lv.1" }, Names(Bench));

		// Dropping Grey Monk, hero 4, on slot 4 sends the placement; the bench shrinks only after
		// the reply.
		UI.Drop(Row(Bench, 0), Host.Find(Panel + "fbg/FormationItem4/drag"));
		Assert.True(Host.Wait(() => Host.Find(Bench).transform.childCount == 2));
		Assert.Equal(4, BaseData.Data.hero.getHeroInfo(4).pos);
		Assert.Equal("[00c0ff]Grey Monk[-]", Host.Text(Panel + "fbg/FormationItem4/nameTxt"));

		// Clicking a bench row opens the sell dialog for it, and index 1 is now Brown Scout, hero
		// 6.
		UI.Click(Row(Bench, 1));
		Assert.Equal("[00ff00]Brown Scout[-]", Host.Text(Panel + "HeroFireOutPanel/nameTxt"));
		Host.Click(Panel + "HeroFireOutPanel/okBtn");
		Assert.True(Host.Wait(() => Host.Find(Bench).transform.childCount == 1));
		// After the sale the hero is gone from the data, and slot 4 keeps its hero.
		Assert.Null(BaseData.Data.hero.getHeroInfo(6));
		Assert.Equal("[00c0ff]Grey Monk[-]", Host.Text(Panel + "fbg/FormationItem4/nameTxt"));

		// Dropping Gold Lancer, hero 5, onto the occupied slot 1 puts it there and sends Red
		// Knight back to the bench.
		UI.Drop(Row(Bench, 0), Host.Find(Panel + "fbg/FormationItem1/drag"));
		Assert.True(Host.Wait(() => BaseData.Data.hero.getHeroInfo(5).pos == 1));
		Assert.Equal("[c000ff]Gold Lancer[-]", Host.Text(Panel + "fbg/FormationItem1/nameTxt"));
		Assert.Equal(new[] { "[00c0ff]Red Knight[-] Lv.1" }, Names(Bench));
	}

	[Fact]
	public void LineUpSortsTheBenchShowsTheSelectedHeroAndPlacesIt()
	{
		EnterGame();
		Host.Open("NewFormationPanel");
		const string Panel = "UI Root/NewFormationPanel/", Bench = Panel + "scroll/Grid";
		// Three of five slots are used. Placing Gold Lancer, whose slot then shows 100, raises the
		// power from 325 to 425 further down.
		Assert.Equal("3/5", Host.Text(Panel + "onlineTxt"));
		Assert.Equal("Power: 325", Host.Text(Panel + "fightTxt"));
		Assert.Equal("[00FF00]1", Host.Text(Panel + "bagBtn/bagNumTxt"));
		Assert.True(Host.Active(Panel + "bg/FormationItem6/lockImg"));
		// This bench puts Gold Lancer first, unlike FormationPanel's order.
		Assert.Equal(new[] { "[c000ff]Gold Lancer[-] Lv.1", "[00c0ff]Grey Monk[-] Lv.1", "[00ff00]Brown Scout[-] Lv.1" }, Names(Bench));

		UI.Click(Row(Bench, 0));
		Assert.True(Host.Active(Bench + "/" + Row(Bench, 0).name + "/select"));
		Assert.Equal("[c000ff]Gold Lancer[-]  Lv.1", Host.Text(Panel + "heroNameTxt"));
		Assert.Equal("type2", Host.Find(Panel + "majorSign").GetComponent<UISprite>().spriteName);
		// The skill grid is read only after one engine step.
		Engine.Step();
		Transform skills = Host.Find(Panel + "skillGrid").transform;
		Assert.Equal(3, skills.childCount);
		// Only the third skill is dimmed by its black overlay.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => skills.GetChild(i).Find("black").gameObject.activeSelf));
		Assert.Equal("SlashLv.1", Host.Text(Panel + "skillNameTxt"));
		Assert.Equal("Deals 52 damage to the enemy.", Host.Text(Panel + "skillTxt"));
		// Selecting the dimmed skill marks its name as locked and moves the selection mark to it.
		UI.Click(skills.GetChild(2).gameObject);
		Assert.EndsWith("Lv.1 (locked)", Host.Text(Panel + "skillNameTxt"));
		Assert.True(skills.GetChild(2).Find("select").gameObject.activeSelf);
		Assert.False(skills.GetChild(0).Find("select").gameObject.activeSelf);

		// Each button opens its own panel; all four are checked together afterwards.
		foreach (string button in new[] { "infoBtn", "majorBtn", "commentBtn", "bagBtn" }) {
			Host.Click(Panel + button);
		}
		Assert.True(new[] { "CardPanel", "MajorPanel", "BBSPanel", "BagPanel" }.All(panel => Host.Active("UI Root/" + panel)));

		GuideManager guide = BaseMonoBehaviour.main.gameGuide;
		// Forcing guide step 60002 makes checkNext show the arrow, and the drop that follows
		// advances the guide to 60004 and hides the arrow.
		guide.guideId = 60002;
		guide.checkNext();
		Assert.True(Host.Active(Panel + "guideArrow1"));
		UI.Drop(Row(Bench, 0), Host.Find(Panel + "bg/FormationItem4/drag"));
		Assert.True(Host.Wait(() => Host.Text(Panel + "fightTxt") == "Power: 425"));
		Assert.Equal("4/5", Host.Text(Panel + "onlineTxt"));
		Assert.False(Host.Active(Panel + "guideArrow1"));
		Assert.Equal(60004, guide.guideId);
		Assert.Equal("100", Host.Text(Panel + "bg/FormationItem4/cpiTxt"));
		Assert.Equal("[c000ff]Gold Lancer[-] Lv.1", Host.Text(Panel + "bg/FormationItem4/nameTxt"));
		Assert.Equal(new[] { "[00c0ff]Grey Monk[-] Lv.1", "[00ff00]Brown Scout[-] Lv.1" }, Names(Bench));
	}

	[Fact]
	public void SellingACollectorsHeroOpensTheCollectionReward()
	{
		EnterGame();
		Host.Open("NewFormationPanel");
		const string Panel = "UI Root/NewFormationPanel/", Bench = Panel + "scroll/Grid";
		// Row 2 is Brown Scout, and selling it brings no collection reward.
		UI.Click(Row(Bench, 2));
		Host.Click(Panel + "sayBtn");
		Host.Click(Panel + "HeroFireOutPanel/okBtn");
		Assert.True(Host.Wait(() => Host.Find(Bench).transform.childCount == 2));
		Assert.False(Host.Active(Panel + "CollectBattleResultPanel"));

		// Selling Gold Lancer next opens the collection reward, which lists 40 gold.
		UI.Click(Row(Bench, 0));
		Host.Click(Panel + "sayBtn");
		Assert.Equal("[c000ff]Gold Lancer[-]", Host.Text(Panel + "HeroFireOutPanel/nameTxt"));
		Host.Click(Panel + "HeroFireOutPanel/okBtn");
		Assert.True(Host.Wait(() => Host.Active(Panel + "CollectBattleResultPanel")));
		Assert.Equal("[ff8000]Gold[-] x40\n", Host.Text(Panel + "CollectBattleResultPanel/descTxt"));
		Assert.Equal(new[] { "[00c0ff]Grey Monk[-] Lv.1" }, Names(Bench));
	}

	[Fact]
	public void AwakeningListSortsTheLineUpFirstAndOpensEachHerosPanels()
	{
		EnterGame();
		Host.Open("HeroAwakeList");
		const string Panel = "UI Root/HeroAwakeList/", Rows = Panel + "heroList/Grid";
		Assert.Equal("Heroes: 6", Host.Text(Panel + "countTxt"));
		// Substring(8, Length - 11) strips the eight-character colour tag and the three-character
		// "[-]", so "[00c0ff]Red Knight[-]" becomes "Red Knight".
		Assert.Equal(new[] { "Red Knight", "Green Archer", "Blue Mage", "Gold Lancer", "Grey Monk", "Brown Scout" },
			Names(Rows).Select(name => name.Substring(8, name.Length - 11)));

		// selectBtn2 opens the type grid, picking an entry sets the label and closes the grid, and
		// the black backdrop closes it when it is opened again.
		Host.Click(Panel + "popupList/qualityType/selectBtn2");
		Assert.True(Host.Active(Panel + "popupList/qualityType/Grid"));
		Host.Click(Panel + "popupList/qualityType/Grid/selectListBtn101");
		Assert.Equal("Earth", Host.Text(Panel + "popupList/qualityType/typeName"));
		Assert.False(Host.Active(Panel + "popupList/qualityType/Grid"));
		Host.Click(Panel + "popupList/qualityType/selectBtn2");
		Host.Click(Panel + "popupList/qualityType/black");
		Assert.False(Host.Active(Panel + "popupList/qualityType/black"));

		// Row 3 is Gold Lancer; each of its buttons opens the matching panel for that hero.
		Transform lancer = Row(Rows, 3).transform;
		UI.Click(lancer.Find("upgradeBtn").gameObject);
		Assert.Equal("[c000ff]Gold Lancer[-] Lv.1", Host.Text(Panel + "HeroUpgradePanel/nameTxt"));
		UI.Click(lancer.Find("expBtn").gameObject);
		Assert.Equal("[c000ff]Gold Lancer[-]", Host.Text(Panel + "ExpUsePanel/nameTxt"));
		UI.Click(lancer.Find("wakeBtn").gameObject);
		Assert.Equal("[c000ff]Gold Lancer[-]", Host.Text(Panel + "HeroWakePanel/nameTxt"));
	}

	[Fact]
	public void EvolutionSelectsTheFirstHeroShowsCostsAndUpgrades()
	{
		EnterGame();
		Host.Open("HeroEvolutionPanel");
		const string Panel = "UI Root/HeroEvolutionPanel/";
		Assert.True(Host.Active(Panel + "hbg/HeroEvolutionItem6/lockImg"));
		// The first hero is preselected, down1 shows its current +0 and down2 the next +1.
		Assert.True(Host.Active(Panel + "hbg/HeroEvolutionItem1/select"));
		Assert.Equal("+0", Host.Text(Panel + "down1/levelTxt"));
		Assert.Equal("+1", Host.Text(Panel + "down2/levelTxt"));
		Assert.False(Host.Active(Panel + "fullSign"));
		// Green marks an affordable cost of 1000 coin, and 8 held of 1 needed shows the same way.
		Assert.Equal("Cost: Coin [00ff00]1000[-]", Host.Text(Panel + "costTxt"));
		Assert.Equal("[00ff00]8[-]/1", Host.Text(Panel + "item/countTxt"));
		Assert.StartsWith("Level cap Lv.35\nAttack +30  HP +150\n", Host.Text(Panel + "descTxt"));

		// The upgrade leaves +1, 7 items against 2 now needed, coin reduced by 1000 to 19000, and
		// exactly one Roleupgrade_start for pid 1.
		Host.Click(Panel + "okBtn");
		Assert.True(Host.Wait(() => Host.Active(Panel + "HeroWakeSuccessPanel")));
		Assert.Equal("[00c0ff]Red Knight[-] +1", Host.Text(Panel + "HeroWakeSuccessPanel/nameTxt"));
		Assert.Equal("+1", Host.Text(Panel + "down1/levelTxt"));
		Assert.Equal("[00ff00]7[-]/2", Host.Text(Panel + "item/countTxt"));
		Assert.Equal(19000, BaseData.Data.role.coin);
		Assert.Equal(1, Count(server.Received, line => line == "Roleupgrade_start {\"pid\":1}"));
	}

	[Fact]
	public void EvolutionCostsTurnRedWhenShortAndTheQualitysMaxShowsTheFullSign()
	{
		string name = NewName();
		server.CreateRole(name);
		// Coin 500 sits below the 1000 cost, and hero 3 starts at upgrade level 5.
		server.Get(name).role.coin = 500;
		server.Get(name).role.hero(3).upgrade_level = 5;
		Start();
		Assert.True(Host.LoginToIndex(name));
		Host.Open("HeroEvolutionPanel");
		const string Panel = "UI Root/HeroEvolutionPanel/";
		// Red marks the shortfall, yet okBtn stays enabled.
		Assert.Equal("Cost: Coin [ff0000]1000[-]", Host.Text(Panel + "costTxt"));
		Host.Click(Panel + "hbg/HeroEvolutionItem2/con");
		Assert.Equal("[ff0000]0[-]/2", Host.Text(Panel + "item/countTxt"));
		Assert.True(Host.Find(Panel + "okBtn").GetComponent<UIButton>().isEnabled);
		Host.Click(Panel + "hbg/HeroEvolutionItem3/con");
		// Hero 3 at the quality's maximum shows fullSign and disables okBtn, and down2 shows +5
		// with no level beyond it.
		Assert.True(Host.Active(Panel + "fullSign"));
		Assert.False(Host.Find(Panel + "okBtn").GetComponent<UIButton>().isEnabled);
		Assert.Equal("+5", Host.Text(Panel + "down2/levelTxt"));
	}

	[Fact]
	public void SkillBoxTooltipAndStoneBox()
	{
		EnterGame();
		Host.Open("NewFormationPanel");
		UI.Click(Row("UI Root/NewFormationPanel/scroll/Grid", 0));
		GameObject skill = Host.Find("UI Root/NewFormationPanel/skillGrid").transform.GetChild(0).gameObject;
		Assert.Equal("skill101", skill.transform.Find("icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("1", skill.transform.Find("box").GetComponent<UISprite>().spriteName);
		// Pressing shows the skill's tooltip, and releasing clears it.
		UI.Press(skill, true);
		Assert.Equal("[ffffff]Slash[-]\nDeals 52 damage to the enemy.", UI.Tooltip);
		UI.Press(skill, false);
		Assert.Null(UI.Tooltip);

		// The box is built by hand: its box, icon and next fields are wired to new children before
		// show runs.
		StoneItemBox stone = Scenes.Add<StoneItemBox>(null, "StoneItemBox");
		stone.box = Scenes.Sprite(stone.gameObject, "box");
		stone.icon = Scenes.Sprite(stone.gameObject, "icon");
		stone.next = Scenes.Child(stone.gameObject, "next", false);
		// card_105 with true gets the box3 frame, an icon named after its sysid, and next shown.
		stone.show(ItemInfo.createItemInfoByBaseId("card_105"), true);
		Assert.Equal("box3", stone.box.spriteName);
		Assert.Equal("card_105", stone.icon.spriteName);
		Assert.True(stone.next.activeSelf);
	}
}
