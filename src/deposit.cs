/// <summary>
/// 配置表的一行
/// </summary>
public class deposit
{
	public int id { get; set; }
	public string name { get; set; }
	public string des { get; set; }
	public int icon { get; set; }
	public int rank { get; set; }
	public int buy_max { get; set; }
	public int rmb { get; set; }
}
