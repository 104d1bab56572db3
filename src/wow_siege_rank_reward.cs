/// <summary>
/// 配置表的一行
/// </summary>
public class wow_siege_rank_reward
{
	public string reward { get; set; }
}
