/// <summary>
/// 配置表的一行
/// </summary>
public class item_info
{
	public string name { get; set; }
	public int type { get; set; }
	public int appraise { get; set; }
	public string icon { get; set; }
	public int can_use { get; set; }
	public string equip_type { get; set; }
}
