/// <summary>
/// 配置表的一行
/// </summary>
public class hero_info
{
	public string name { get; set; }
	public int weapon_type { get; set; }
	public string hero_card { get; set; }
	/// <summary>
	/// Skill slots are separate properties numbered 1 to 8, so code reaching a slot by number must
	/// name each property.
	/// </summary>
	public int hero_skill_1 { get; set; }
	public int hero_skill_2 { get; set; }
	public int hero_skill_3 { get; set; }
	public int hero_skill_4 { get; set; }
	public int hero_skill_5 { get; set; }
	public int hero_skill_6 { get; set; }
	public int hero_skill_7 { get; set; }
	public int hero_skill_8 { get; set; }
}
