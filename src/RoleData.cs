/*
 * Holds the role fields of the login reply and hands the nested hero, bag and activity JSON to the
 * matching data stores.
 */
using LitJson;

/// <summary>
/// 角色属性，登录回复里同时带着英雄、背包和活动数据
/// </summary>
public class RoleData : BaseData
{
	public string uid { get; set; }
	public string role_name { get; set; }
	public int level { get; set; }
	public int server_id { get; set; }
	public string server_name { get; set; }
	public string zone_id { get; set; }
	public string zone_name { get; set; }
	public int fight_max { get; set; }
	public int gold { get; set; }
	public long coin { get; set; }
	public int cpi { get; set; }
	public int share2 { get; set; }
	public int act_neko { get; set; }
	public long server_time { get; set; }
	public long local_time { get; set; }
	public long record_server_time { get; set; }
	public bool isSuper { get; set; }
	public bool isGm { get; set; }
	public JsonData hero { get; set; }
	public JsonData bag { get; set; }
	public JsonData activity { get; set; }

	/// <summary>
	/// Each section is optional; when a section is absent, that store's initData is not called, so
	/// a reply without bag leaves the bag untouched.
	/// </summary>
	public void init()
	{
		if (hero != null) {
			Data.hero.initData(hero);
		}
		if (bag != null) {
			Data.bag.initData(bag);
		}
		if (activity != null) {
			Data.activity.initData(activity);
		}
	}
}
