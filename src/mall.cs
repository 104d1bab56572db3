/// <summary>
/// 配置表的一行
/// </summary>
public class mall
{
	public int id { get; set; }
	public string name { get; set; }
	public string des { get; set; }
	public string type { get; set; }
	public int rank { get; set; }
	public int buy_max { get; set; }
	public string buy_value { get; set; }
	public string buy_money { get; set; }
	public string sp_icon { get; set; }
}
