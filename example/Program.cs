/*
 * Runs one scripted session. It starts the server on loopback, boots the game, then drives the
 * login screens through Host and prints the labels it passes. It returns 0 once the Index scene is
 * reached, or 1 with the engine log when a step gives up. Each click waits on a scene or UI
 * condition first, so the order of waits follows the game's screens.
 */
using System;
using EngineHost;
using GameServer;

/// <summary>
/// Starts the game server stand-in and the game, then plays a player from the first scene to the Index scene:
/// a debug login with a name and a channel, the server shown, go, and a new role when the server asks for one.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Without an argument the name is "player" plus the tick count modulo 100000. For example,
		// ticks ending in 01234 give player1234.
		string name = args.Length > 0 ? args[0] : "player" + DateTime.Now.Ticks % 100000;
		// The using block disposes the server on every return, including the failure returns.
		using (Server server = Host.StartServer()) {
			Console.WriteLine("game server stand-in: http 127.0.0.1:" + Host.HttpPort + ", game 127.0.0.1:" + Host.GamePort);
			Host.Start();
			Engine.Run(0.1f);
			Say("notice", "UI Root/BanquanPanel/tip1");
			Console.WriteLine("> debug login as " + name + " on channel test");
			if (!Host.DebugLogin(name)) {
				return Fail("the debug login never showed");
			}
			if (!Host.ServerShown()) {
				return Fail("no server to enter");
			}
			Say("status", "UI Root/bg/showInfo");
			Say("server", "UI Root/ServerSelectPanel/areaNumTxt");
			Say("name", "UI Root/ServerSelectPanel/areaNameTxt");
			Engine.Run(0.5f);
			Say("version", "UI Root/bg/versionTxt");
			if (Host.Find("UI Root/panels/NoticePanel") != null) {
				Say("notice", "UI Root/panels/NoticePanel/noticeItem/titleTxt");
				Host.Click("UI Root/panels/NoticePanel/closeBtn");
			}
			Console.WriteLine("> go");
			Host.Click("UI Root/ServerSelectPanel/goBg/goBtn");
			// This wait ends on either the Index scene or the movie's skip button. Its result is
			// not checked because the scene test right after it picks the branch.
			Host.Wait(() => Engine.ActiveScene == "Index" || Host.Active("UI Root/skipBtn"));
			if (Engine.ActiveScene != "Index") {
				Console.WriteLine("> the server asks for a new role: skip the movie");
				Host.Click("UI Root/skipBtn");
				Host.Wait(() => Host.Find("UI Root/panels/CreatePanel") != null);
				Console.WriteLine("> create the role " + Host.Find("UI Root/panels/CreatePanel/nameInput").GetComponent<UIInput>().value);
				Host.Click("UI Root/panels/CreatePanel/okBtn");
			}
			if (!Host.Wait(() => Engine.ActiveScene == "PreLoading")) {
				return Fail("the login did not go on");
			}
			// The loading label is read once it shows "50 %". A timeout here is not treated as a
			// failure.
			Host.Wait(() => Host.Text("UI Root/PreLoading/perTxt") == "50 %");
			Say("loading", "UI Root/PreLoading/perTxt");
			Say("tip", "UI Root/PreLoading/showInfoTxt");
			if (!Host.Wait(() => Engine.ActiveScene == "Index")) {
				return Fail("the Index scene was not reached");
			}
			RoleData role = BaseData.Data.role;
			Console.WriteLine("Index reached: " + role.role_name + " (uid " + role.uid + ") level " + role.level + ", gold " + role.gold
				+ ", coin " + role.coin + ", power " + role.cpi + ", " + BaseData.Data.hero.heroList.Count + " heroes");
			return 0;
		}
	}

	/// <summary>
	/// Prints the text of the UILabel at path under a caption.
	/// </summary>
	static void Say(string what, string path)
	{
		Console.WriteLine(what + ": " + Host.Text(path));
	}

	/// <summary>
	/// Prints the reason and every engine log line, then returns the exit code 1.
	/// </summary>
	static int Fail(string why)
	{
		Console.WriteLine("stopped: " + why);
		foreach (string line in Engine.Log) {
			Console.WriteLine("  " + line);
		}
		return 1;
	}
}
