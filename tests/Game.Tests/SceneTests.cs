/*
 * Four xUnit tests drive game screens through the harness inherited from GameTest. Each test first
 * sets up state, either with EnterGame, with Start, or by resetting the engine and loading a
 * registered scene. It then opens panels or clicks paths under "UI Root" and advances simulated
 * time with Engine.Run. Finally it checks label text, sprite names, draw depths, the engine log or
 * the messages the server received.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

/// <summary>The test fight, the maze talk, the waiting queue and the full-screen movie.</summary>
public class SceneTests : GameTest
{
	[Fact]
	public void TestFightLaysOutBothArmiesAndFightsUntilOneSideIsDead()
	{
		EnterGame();
		FightPanel fight = Host.Open("FightPanel").GetComponent<FightPanel>();
		// Twelve fighters are expected in addedMonsters: the left army under keys 1 to 6 and the
		// right army under keys 101 to 106.
		SuperAvatar[] heroes = fight.addedMonsters.Values.Cast<SuperAvatar>().ToArray();
		Assert.Equal(12, heroes.Length);
		SuperAvatar[] left = Enumerable.Range(1, 6).Select(i => (SuperAvatar)fight.addedMonsters[i]).ToArray();
		// six a side: two in the back column, four in the front one, the left side mirrored to negative x
		Assert.Equal(2, left.Count(hero => hero.standInit.x > -200 && hero.standInit.x < -160));
		Assert.Equal(4, left.Count(hero => hero.standInit.x < -250));
		Assert.True(Enumerable.Range(101, 6).All(i => ((SuperAvatar)fight.addedMonsters[i]).standInit.x > 160));
		Assert.True(heroes.All(hero => hero.face.depth == hero.model.depth + 1 && hero.shadow.depth < hero.model.depth && hero.skillLight.depth > hero.face.depth));
		// There are twelve heroes, but only six distinct shadow depths are allowed. If every
		// shadow depth were unique, the count would be 12 and the product 24.
		Assert.Equal(12, heroes.Select(hero => hero.shadow.depth).Distinct().Count() * 2);
		Assert.Equal("shaqianmo_stand", left[0].model.spriteName);

		// the right hero closest to the middle has died where it stands: attacks go to the living ones
		SuperAvatar[] right = Enumerable.Range(101, 6).Select(i => (SuperAvatar)fight.addedMonsters[i]).OrderBy(hero => hero.standInit.x).ToArray();
		right[0].showHP(-100);
		right[0].transform.localPosition = right[0].standInit;
		Host.Click("UI Root/FightPanel/testBtn");
		// This waits until the log holds "Game Over", or fails if that never happens within the
		// given bounds.
		Assert.True(Engine.RunUntil(() => Engine.Log.Contains("Game Over"), 400, 0.05f));
		// At least one of the five living right heroes must have lost HP, which shows attacks went
		// past the dead one.
		Assert.Contains(right.Skip(1), hero => hero.hpTxt.text != "100");
		Assert.True(left.All(hero => hero.dead) || right.All(hero => hero.dead));
		Assert.True(heroes.Where(hero => hero.dead).All(hero => hero.hpTxt.text == "0"));
		// Running three more seconds must not log "Game Over" a second time.
		Engine.Run(3);
		Assert.Single(Engine.Log, line => line == "Game Over");
	}

	[Fact]
	public void MazeTalkShowsEachLineThenMovesAndCloses()
	{
		EnterGame();
		MazeMonsterPanel panel = Host.Open("MazeMonsterPanel", 0).GetComponent<MazeMonsterPanel>();
		const string Panel = "UI Root/MazeMonsterPanel/";
		// Clicking ok before any event is shown simply closes the panel.
		Host.Click(Panel + "okBtn");
		Assert.False(Host.Active("UI Root/MazeMonsterPanel"));
		// an event with no lines keeps the default text, and ok moves on
		panel.show(new fb_event { event_des = "", cpi = 300, model = "goblin", model_left = "" }, 1, 2);
		Engine.Run(0.4f);
		Assert.Equal("...", Host.Text(Panel + "talkTxt"));
		Host.Click(Panel + "okBtn");
		Assert.False(Host.Active("UI Root/MazeMonsterPanel"));

		// Lines are split on '|' and fields on '#': speaker, icon, text, and an optional button
		// label. The label falls back to "OK" when it is missing, and the speaker "role" shows the
		// player's role name.
		panel.show(new fb_event { event_des = "role#hero101#Who goes there?|Goblin#goblin#Grr!#Fight", cpi = 300, model = "goblin", model_left = "" }, 2, 3);
		Assert.Equal("Difficulty: Even", Host.Text(Panel + "descTxt"));
		// Until the 0.4 s delay passes, the talk text stays empty and ok stays disabled.
		Assert.False(Host.Find(Panel + "okBtn").GetComponent<UIButton>().isEnabled);
		Assert.Equal("", Host.Text(Panel + "talkTxt"));
		Assert.Equal("goblin", Host.Find(Panel + "AvatarPanel/avatarRight/model").GetComponent<UISprite>().spriteName);
		Engine.Run(0.4f);
		Assert.Equal("[00c0ff]" + BaseData.Data.role.role_name + "[-]", Host.Text(Panel + "nameTxt"));
		Assert.Equal("Who goes there?", Host.Text(Panel + "talkTxt"));
		Assert.Equal("OK", Host.Text(Panel + "okBtn/btnTxt"));
		Assert.Equal("hero101", Host.Find(Panel + "HeroBox/icon").GetComponent<UISprite>().spriteName);
		Assert.False(Host.Active(Panel + "AvatarPanel/avatarRight/face"));

		Host.Click(Panel + "okBtn");
		Assert.Equal("[00ff00]Goblin[-]", Host.Text(Panel + "nameTxt"));
		Assert.Equal("Grr!", Host.Text(Panel + "talkTxt"));
		Assert.Equal("Fight", Host.Text(Panel + "okBtn/btnTxt"));
		Assert.Equal("dian", Host.Find(Panel + "AvatarPanel/avatarRight/face").GetComponent<UISprite>().spriteName);

		Host.Click(Panel + "okBtn");
		Assert.False(Host.Active("UI Root/MazeMonsterPanel"));
		Engine.Run(0.2f);
		// Closing after the last line must send exactly one Maze_run, carrying the row and column
		// passed to show.
		Assert.Equal(1, Count(server.Received, line => line == "Maze_run {\"row\":2,\"col\":3}"));
	}

	[Fact]
	public void WaitingQueueShowsThePlaceAndTheWaitAndCyclesItsDots()
	{
		Start();
		Engine.Run(0.1f);
		WaitingPanel waiting = ToolKit.loadPrefab<WaitingPanel>("panles/WaitingPanel", Host.Find("UI Root/panels").transform, "WaitingPanel");
		waiting.show(150);
		Assert.Equal("Your place in the queue: 150, about 3 min", Host.Text("UI Root/panels/WaitingPanel/numTxt"));
		// This takes five samples one second apart; the dots grow from none to three, then start
		// again.
		string[] states = Enumerable.Range(0, 5).Select(i => {
			Engine.Run(1);
			return Host.Text("UI Root/panels/WaitingPanel/stateTxt");
		}).ToArray();
		Assert.Equal(new[] { "", ".", "..", "...", "" }.Select(dots => "Waiting to enter" + dots), states);
	}

	[Fact]
	public void FullScreenMoviePlaysThenPrintsOverAndEachButtonPlaysItsMode()
	{
		Engine.Reset();
		Engine.RegisterScene("Movie", () => Scenes.Add<MovieShow>(null, "MovieShow"));
		Engine.LoadScene("Movie");
		// Loading the scene plays the movie once, in CancelOnInput mode.
		Assert.Equal(("movie.mov", FullScreenMovieControlMode.CancelOnInput), Movies.Played.Single());
		// "over" must appear between 1.9 s and 2.1 s.
		Engine.Run(1.9f);
		Assert.DoesNotContain("over", Engine.Log);
		Engine.Run(0.2f);
		Assert.Contains("over", Engine.Log);

		UI.GuiClick("PLAY ControlMode.Full");
		// Two clicks land in the same frame, yet both plays must be recorded in order. Skip(1)
		// drops the play made at scene load.
		UI.GuiClick("PLAY ControlMode.Hidden");
		Engine.Step();
		UI.GuiClick("PLAY ControlMode.Minimal");
		Engine.Step();
		Assert.Equal(new[] { FullScreenMovieControlMode.Full, FullScreenMovieControlMode.Hidden, FullScreenMovieControlMode.Minimal },
			Movies.Played.Skip(1).Select(play => play.mode));
	}
}
