/*
 * Parses "sysid:count" entries separated by ";" into ResInfo pairs, and into item infos built from
 * the base id and count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 资源字符串"sysid:数量"，多个之间用";"分隔
/// </summary>
public class ResInfo
{
	public string sysid { get; set; }
	public int num { get; set; }

	public static ResInfo str2info(string str)
	{
		string[] arr = StringUtil.Split(str, ":");
		// A piece without ":" throws on arr[1], and a count that is not a number throws from
		// Convert.
		return new ResInfo { sysid = arr[0], num = Convert.ToInt32(arr[1]) };
	}

	public static ItemInfo str2item(string str)
	{
		ResInfo info = str2info(str);
		return ItemInfo.createItemInfoByBaseId(info.sysid, info.num);
	}

	public static List<ItemInfo> str2itemList(string str)
	{
		List<ItemInfo> list = new List<ItemInfo>();
		foreach (string item in StringUtil.Split(str, ";")) {
			// Empty pieces are skipped, so "a:1;b:2;" yields two items.
			if (item != string.Empty) {
				list.Add(str2item(item));
			}
		}
		return list;
	}
}
