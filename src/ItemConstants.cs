/*
 * Turns an item quality into a box sprite name, or into an item name wrapped in an NGUI colour tag
 * chosen by that quality.
 */
using System;

public static class ItemConstants
{
	//品质0到8的颜色
	private static string[] colors = { "ffffff", "ffffff", "00ff00", "00c0ff", "c000ff", "ff8000", "ff0000", "ffff00", "ffd700" };

	public static string getBoxNameByQuality(int quality)
	{
		return "box" + quality;
	}

	public static string getColorNameByQuality(string name, int quality)
	{
		// Quality is clamped to the colour table, so quality 12 uses the last entry and -1 the
		// first.
		return "[" + colors[Math.Max(0, Math.Min(quality, colors.Length - 1))] + "]" + name + "[-]";
	}

	public static string getColorNameByQuality(ItemInfo info)
	{
		return getColorNameByQuality(info.baseInfo.name, info.baseInfo.appraise);
	}
}
