/// <summary>
/// 配置表的一行
/// </summary>
public class error_code
{
	public string msg { get; set; }
}
