/*
 * Singleton whose Awake creates the settings, passes them to GlobalTools.init, and then creates
 * the language table and an empty login message. The login, pay, exit, extra-data and report calls
 * all go through BralezaSDK.instance. login copies the returned channel and name into loginMsg,
 * which SendLogin later serialises and sends as Role_logins.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏管理器：语言表、设置、登录信息，以及对SDK的登录、支付和上报
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
	public enum Gender
	{
		reyun_o
	}

	public Language Language { get; private set; }

	public GameSetting GameSetting { get; private set; }

	public LoginMsg loginMsg { get; set; }

	void Awake()
	{
		GameSetting = new GameSetting();
		GlobalTools.init(GameSetting);
		Language = new Language();
		loginMsg = new LoginMsg();
	}

	public void login(string userName, Action<string, string> callback)
	{
		BralezaSDK.instance.login(userName, (channel, name) => {
			loginMsg.userName = name;
			loginMsg.channel = channel;
			callback(channel, name);
		});
	}

	public void SendLogin()
	{
		// The JSON round trip turns loginMsg's fields into a JsonData object. If the socket is not
		// connected, GameSocket.Send drops the request.
		UnitySingleton<GameSocket>.Instance.Send(Protocol.CMD.Role_logins, JsonMapper.ToObject(JsonMapper.ToJson(loginMsg)));
	}

	public void exit()
	{
		BralezaSDK.instance.exit();
		Application.Quit();
	}

	public void pay(int amount, string productName, string extData, string productId)
	{
		BralezaSDK.instance.pay(amount, productName, extData, productId, (paid) => {
			Debuger.Log("pay " + productId + (paid ? " paid" : " unpaid"));
		});
	}

	public void setExtData(string json)
	{
		BralezaSDK.instance.setExtData(json);
	}

	public void Game_Register(string uid, Gender gender, string age, string serverId, string channel, string roleName)
	{
		// The values are joined with "|" in the order given, and the gender enum is written by its
		// name, for example reyun_o.
		BralezaSDK.instance.report("Game_Register", string.Join("|", uid, gender, age, serverId, channel, roleName));
	}

	public void Game_Login(string uid, Gender gender, string age, string serverId, int level, string roleName)
	{
		BralezaSDK.instance.report("Game_Login", string.Join("|", uid, gender, age, serverId, level, roleName));
	}
}
