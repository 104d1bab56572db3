/// <summary>
/// 配置表的一行
/// </summary>
public class setting_info
{
	public string value { get; set; }
}
