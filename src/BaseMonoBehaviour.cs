/*
 * Base for UI scripts. Its properties fetch the shared GameManager, GameData, CacheData and
 * GameSocket anew on each access, the static main field holds the main-screen controller, and
 * ConnectSocket connects to the game address held in GlobalTools.
 */
using System;
using UnityEngine;

/// <summary>
/// 所有界面脚本的基类：管理器、数据、配置缓存和网络
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
	public class CMD : Protocol.CMD
	{
	}

	/// <summary>
	/// 主场景控制器，由GameMain在Awake时设置
	/// </summary>
	public static GameMain main;

	public GameManager Manager {
		get { return UnitySingleton<GameManager>.Instance; }
	}

	public GameData Data {
		get { return BaseData.Data; }
	}

	public CacheData Cache {
		get { return CacheData.Instance; }
		set { CacheData.Instance = value; }
	}

	public GameSocket Socket {
		get { return UnitySingleton<GameSocket>.Instance; }
	}

	public void ConnectSocket(Action<bool> callback)
	{
		Socket.Connect(GlobalTools.GameIP, GlobalTools.GamePort, callback);
	}
}
