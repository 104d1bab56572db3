/// <summary>
/// 配置表的一行
/// </summary>
public class loading_tips
{
	public string msg { get; set; }
}
