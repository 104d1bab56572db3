/// <summary>
/// 配置表的一行
/// </summary>
public class hero_num
{
	public int level { get; set; }
}
