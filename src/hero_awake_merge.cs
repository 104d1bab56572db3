/// <summary>
/// 配置表的一行
/// </summary>
public class hero_awake_merge
{
	public string material_req { get; set; }
}
