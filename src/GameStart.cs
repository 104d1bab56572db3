/*
 * Entry scene: it makes sure the GameManager singleton exists, marks the game as started, and
 * loads Login.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 第一个场景：创建管理器后进入登录
/// </summary>
public class GameStart : MonoBehaviour
{
	void Awake()
	{
		GameManager manager = UnitySingleton<GameManager>.Instance;
		GlobalTools.started = true;
		SceneManager.LoadScene("Login");
	}
}
