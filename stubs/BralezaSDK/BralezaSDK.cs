// Stand-in for the BralezaSDK sign-in/billing SDK: every call is logged for the host; payments stay unpaid unless a test says so.
using System;
using System.Collections.Generic;
using EngineHost;

public class BralezaSDK
{
	public static BralezaSDK instance { get; } = new BralezaSDK();
	public static bool isLogin;
	public string getChannel() => Sdk.Channel;
	public void login(string userName, Action<string, string> callback)
	{
		isLogin = true;
		if (string.IsNullOrEmpty(userName)) userName = Sdk.UserName;
		Sdk.Calls.Add("login " + Sdk.Channel + "/" + userName);
		callback?.Invoke(Sdk.Channel, userName);
	}
	public void pay(int amount, string productName, string extData, string productId, Action<bool> callback)
	{
		Sdk.Calls.Add("pay " + amount + " " + productName + " " + extData + " " + productId + (Sdk.Paid ? " paid" : " unpaid"));
		callback?.Invoke(Sdk.Paid);
	}
	public void setExtData(string json) => Sdk.Calls.Add("setExtData " + json);
	public void report(string eventName, string data) => Sdk.Calls.Add(eventName + " " + data);
	public void exit() => Sdk.Calls.Add("exit");
}

namespace EngineHost
{
	public static class Sdk
	{
		static Sdk() => Engine.OnReset += () => { BralezaSDK.isLogin = false; Calls.Clear(); Paid = false; Channel = "test"; UserName = "player"; };
		public static string Channel { get; set; } = "test";
		// the account signed in to the SDK, used when the game passes no name
		public static string UserName { get; set; } = "player";
		public static bool Paid { get; set; }
		public static List<string> Calls { get; } = new List<string>();
	}
}
