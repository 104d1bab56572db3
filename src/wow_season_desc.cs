/// <summary>
/// 配置表的一行
/// </summary>
public class wow_season_desc
{
	public string desc { get; set; }
}
