/// <summary>
/// 配置表的一行
/// </summary>
public class league_war_city
{
	public int old_faction { get; set; }
	public int faction_bonus { get; set; }
}
