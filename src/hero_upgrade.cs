/// <summary>
/// 配置表的一行
/// </summary>
public class hero_upgrade
{
	public string effect { get; set; }
	public int effect_rate { get; set; }
	public string extra_req { get; set; }
	public int card_num { get; set; }
	public int card_num_special { get; set; }
	public int level_cap { get; set; }
	public string wow_speed_sp { get; set; }
	public string wow_power_sp { get; set; }
}
