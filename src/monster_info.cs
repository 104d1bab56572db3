/// <summary>
/// 配置表的一行
/// </summary>
public class monster_info
{
	public string sound_attack { get; set; }
	public string sound_hurt { get; set; }
	public int weapon_type { get; set; }
}
