/// <summary>
/// 玩家拥有的一个英雄，pos为阵容位置(0为未上阵)
/// </summary>
public class HeroInfo
{
	/// <summary>
	/// Heroes are looked up and replaced by this value.
	/// </summary>
	public int pid { get; set; }
	/// <summary>
	/// Key into CacheData.HeroList.
	/// </summary>
	public int sysid { get; set; }
	public string name { get; set; }
	public string mod { get; set; }
	public int quality { get; set; }
	public int level { get; set; }
	public int pos { get; set; }
	public int cpi { get; set; }
	public int atk { get; set; }
	/// <summary>
	/// 1 marks the hero that HeroData stores as master.
	/// </summary>
	public int master { get; set; }
	public int upgrade_level { get; set; }
	public int upgrade_cpi { get; set; }
	public int upgrade_next_cpi { get; set; }
	public int open_skill { get; set; }
	public int skill_level { get; set; }
	/// <summary>
	/// Set by HeroData.updateHeros from the HeroList row for sysid.
	/// </summary>
	public hero_info baseInfo;
}
