/// <summary>
/// 配置表的一行
/// </summary>
public class cpi_desc
{
	public int rate { get; set; }
	public string desc { get; set; }
}
