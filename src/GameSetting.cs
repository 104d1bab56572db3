/*
 * Loads the GameSetting table once per instance and returns a key's string value, or defaultValue
 * when the key is absent.
 */
using System.Collections;

/// <summary>
/// 游戏设置(Resources/GameSetting)：服务器地址、调试模式、版署模式、资源版本
/// </summary>
public class GameSetting
{
	private Hashtable table = StringUtil.loadTable("GameSetting");

	public string GetString(string key, string defaultValue)
	{
		return table.Contains(key) ? (string)table[key] : defaultValue;
	}
}
