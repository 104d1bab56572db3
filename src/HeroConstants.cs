/// <summary>
/// Builds hero display strings: a quality-coloured name, or sprite names such as "class2" from
/// weapon_type and "type2" from major.
/// </summary>
public static class HeroConstants
{
	public static string getHeroName(string name, int quality)
	{
		return ItemConstants.getColorNameByQuality(name, quality);
	}

	public static string getClassStr(hero_info info)
	{
		return "class" + info.weapon_type;
	}

	public static string getTypeStr(int major)
	{
		return "type" + major;
	}
}
