/// <summary>
/// 配置表的一行
/// </summary>
public class act_neko_price
{
	public string price { get; set; }
}
