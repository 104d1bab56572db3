/*
 * Looks up display text by key in a key=value table loaded when the instance is created, falls
 * back to a default or the key itself, and can format the text with arguments.
 */
using System.Collections;

/// <summary>
/// 语言表(Resources/Language)，errorList为服务器错误码的提示
/// </summary>
public class Language
{
	public CacheWrap<error_code> errorList;
	private Hashtable table = StringUtil.loadTable("Language");

	public string GetString(string key, string defaultValue = "")
	{
		string value = (string)table[key];
		if (value != null) {
			return value;
		}
		// An empty or omitted default returns the key, so a missing entry shows its key.
		return string.IsNullOrEmpty(defaultValue) ? key : defaultValue;
	}

	public string GetString(string key, params object[] args)
	{
		return string.Format(GetString(key), args);
	}
}
