/// <summary>
/// 配置表的一行
/// </summary>
public class fb_event
{
	public string event_des { get; set; }
	public int cpi { get; set; }
	public string model { get; set; }
	public string model_left { get; set; }
}
