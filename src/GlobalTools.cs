/*
 * Shared static settings that init fills from GameSetting, plus helpers for switching scenes.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// 全局设置和场景跳转
/// </summary>
public static class GlobalTools
{
	public const string FirstStage = "Start";
	//游戏是否从第一个场景启动
	public static bool started;
	public static string NextStage;
	//版署版本
	public static bool isBanshu;
	public static bool GameDebug;
	public static bool HasShare = true;
	public static bool VIP;
	//服务器列表、登录上报的地址
	public static string GameUrl;
	//统计上报的地址
	public static string StatsUrl;
	public static string GameIP;
	public static int GamePort;
	public static long ClientTime;
	public static int ClientVer;
	public static int CacheVer;
	public static string CacheUrl;

	public static void init(GameSetting setting)
	{
		// Missing keys fall back: StatsUrl to GameUrl and each flag to off. A flag is on only for
		// the exact text "1".
		GameUrl = setting.GetString("GameUrl", "127.0.0.1");
		StatsUrl = setting.GetString("StatsUrl", GameUrl);
		GameDebug = setting.GetString("GameDebug", "0") == "1";
		isBanshu = setting.GetString("isBanshu", "0") == "1";
	}

	/// <summary>
	/// 没有从第一个场景启动时，回到第一个场景并返回false
	/// </summary>
	public static bool GotoInitDate()
	{
		// When started is false, the Start scene is loaded and false is returned so the caller can
		// stop its own setup.
		if (!started) {
			SceneManager.LoadScene(FirstStage);
		}
		return started;
	}

	public static void GotoStage(string stage)
	{
		NextStage = stage;
		// Stores the target in NextStage and always goes through the PreLoading scene.
		SceneManager.LoadScene("PreLoading");
	}
}
