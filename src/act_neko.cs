/// <summary>
/// 配置表的一行
/// </summary>
public class act_neko
{
	public string coin { get; set; }
	public string level_up_reward { get; set; }
	public int exp { get; set; }
}
