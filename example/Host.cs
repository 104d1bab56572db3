using System;
using System.Net;
using System.Net.Sockets;
using EngineHost;
using GameServer;
using UnityEngine;

/// <summary>
/// The host's side of a run: the game server stand-in on loopback, the settings that point the game at it, the
/// scenes, and the player's hands (clicks and typing) and eyes (labels).
/// </summary>
public static class Host
{
	public static int HttpPort;
	public static int GamePort;

	/// <summary>Starts the game server stand-in on free loopback ports (the game port below 32768).</summary>
	public static Server StartServer()
	{
		HttpPort = FreePort(0);
		System.Random random = new System.Random();
		do {
			GamePort = 20000 + random.Next(12000);
		} while (FreePort(GamePort) == 0 || FreePort(GamePort + 1) == 0);
		Server server = new Server(HttpPort, GamePort);
		server.Start();
		return server;
	}

	static int FreePort(int port)
	{
		try {
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		} catch (SocketException) {
			return 0;
		}
	}

	/// <summary>A fresh engine with the game's scenes, pointed at the server, started from the first scene.</summary>
	public static void Start(bool debug = true)
	{
		Engine.Reset();
		App.bundleIdentifier = "com.braleza.huluwa";
		string url = "127.0.0.1:" + HttpPort;
		Engine.RegisterText("GameSetting", "GameUrl=" + url + "\nStatsUrl=" + url + "\nGameDebug=" + (debug ? 1 : 0) + "\nClient=1.100.0.3");
		Scenes.Register();
		// what a new process of the game starts with
		BanquanPanel.isShow = false;
		Debuger.EnableLog = true;
		GlobalTools.VIP = false;
		Engine.LoadScene(GlobalTools.FirstStage);
	}

	public static GameObject Find(string path)
	{
		return Engine.Find(path);
	}

	public static string Text(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}

	public static bool Click(string path)
	{
		return UI.Click(Find(path));
	}

	public static void Type(string path, string text)
	{
		Find(path).GetComponent<UIInput>().value = text;
	}

	public static bool Wait(Func<bool> done, float seconds = 30)
	{
		return Engine.RunUntil(done, seconds);
	}

	public static bool Active(string path)
	{
		GameObject go = Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The debug login (GameDebug on): once its fields show, type the name and the channel and log in.</summary>
	public static bool DebugLogin(string name, string channel = "test")
	{
		if (!Wait(() => Active("UI Root/bg/debugObj"))) {
			return false;
		}
		Type("UI Root/bg/debugObj/username", name);
		Type("UI Root/bg/debugObj/passwordTxt/password", channel);
		return Click("UI Root/bg/debugObj/debugBtn");
	}

	/// <summary>Waits for the select panel with a server that can be entered: the socket connected, go enabled.</summary>
	public static bool ServerShown()
	{
		return Wait(() => Active("UI Root/ServerSelectPanel") && Find("UI Root/ServerSelectPanel/goBg/goBtn").GetComponent<UIButton>().isEnabled);
	}

	/// <summary>The debug login of an account that has a role, up to the Index scene: log in, pick the server shown, go.</summary>
	public static bool LoginToIndex(string name, string channel = "test")
	{
		return DebugLogin(name, channel) && ServerShown() && Click("UI Root/ServerSelectPanel/goBg/goBtn")
			&& Wait(() => Engine.ActiveScene == "Index" && Find("UI Root/GameMain") != null);
	}

	/// <summary>Opens a panel of the Index scene (as the main screen's buttons do) and lets its replies arrive.</summary>
	public static GameObject Open(string panel, float seconds = 0.5f)
	{
		GameObject go = Find("UI Root/" + panel);
		go.SetActive(true);
		Engine.Run(seconds);
		return go;
	}
}
