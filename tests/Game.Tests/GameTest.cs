using System;
using System.Linq;
using EngineHost;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: one game server stand-in for the run, a fresh engine per test, the game started from its
/// first scene, and checks that no script threw along the way.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly Lazy<Server> shared = new Lazy<Server>(Host.StartServer);
	static int accounts;

	protected Server server { get { return shared.Value; } }

	/// <summary>A name no earlier test used.</summary>
	protected static string NewName()
	{
		return "tester" + ++accounts;
	}

	protected void Start(bool debug = true)
	{
		Server started = server;
		Host.Start(debug);
	}

	/// <summary>A player with a role, logged in up to the Index scene.</summary>
	protected string EnterGame()
	{
		string name = NewName();
		Start();
		server.CreateRole(name);
		bool ok = Host.LoginToIndex(name);
		Assert.True(ok, Engine.ActiveScene + " tips=" + string.Join(",", Tips()) + " active=" + Host.Active("UI Root/ServerSelectPanel") + " roots=" + string.Join(",", Engine.Roots.Select(g => g.name + (g.activeInHierarchy ? "" : "(off)"))) + " time=" + Time.time);
		return name;
	}

	/// <summary>How many lines of the server's record (read under its lock) match.</summary>
	protected static int Count(System.Collections.Generic.List<string> record, Func<string, bool> match)
	{
		lock (record) {
			return record.Count(match);
		}
	}

	protected static string[] Tips()
	{
		return Engine.Roots.Where(go => go.name == "Tip").Select(go => go.GetComponent<UILabel>().text).ToArray();
	}

	public void Dispose()
	{
		string[] errors = Engine.Log.Where(line => line.Contains("Exception")).ToArray();
		Engine.Reset();
		Assert.Empty(errors);
	}
}
