/*
 * Shared string helpers: splitting that keeps empty pieces, Unix-time conversion, countdown and
 * number formatting. Also reads key=value text assets from Resources into a Hashtable.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public static class StringUtil
{
	/// <summary>
	/// 保留空的分段
	/// </summary>
	public static string[] Split(string str, string separator)
	{
		return str.Split(new string[] { separator }, StringSplitOptions.None);
	}

	public static DateTime ConvertIntDateTime(int timestamp)
	{
		// Reads the value as seconds since 1970 UTC and returns it in the device's local time.
		return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
	}

	public static long GetTimeStamp()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// time为秒：带小时为"时:分:秒"，带分钟为"分:秒"，否则为整秒数
	/// </summary>
	public static string timeFormat(float time, bool hour, bool minute)
	{
		// Rounds up, so 59.2 seconds becomes 60, which shows as "01:00" when minute is set.
		int t = Mathf.CeilToInt(time);
		if (hour) {
			// Hours do not wrap: 90061 seconds gives "25:01:01".
			return string.Format("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60);
		}
		if (minute) {
			return string.Format("{0:00}:{1:00}", t / 60, t % 60);
		}
		return t.ToString();
	}

	public static string format(long num)
	{
		// Invariant culture always groups with commas, so 1234567 becomes "1,234,567".
		return num.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 十万以上以K显示
	/// </summary>
	public static string formatCount(long num)
	{
		// Truncates, so 123456 gives "123K", while 99999 stays as is.
		return num >= 100000 ? num / 1000 + "K" : num.ToString();
	}

	/// <summary>
	/// 读取Resources里"key=value"一行一项的文本
	/// </summary>
	public static Hashtable loadTable(string path)
	{
		Hashtable table = new Hashtable();
		TextAsset text = Resources.Load(path) as TextAsset;
		// Carriage returns are removed first, so Windows line ends leave no "\r" in keys or
		// values.
		foreach (string line in Split(text.text.Replace("\r", string.Empty), "\n")) {
			int index = line.IndexOf('=');
			// index > 0 skips lines with no "=" or an empty key. A later duplicate key overwrites
			// an earlier one, and a literal "\n" in a value becomes a newline.
			if (index > 0) {
				table[line.Substring(0, index)] = line.Substring(index + 1).Replace("\\n", "\n");
			}
		}
		return table;
	}
}
