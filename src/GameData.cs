/*
 * Holds every part of the player's data; clearAllData, which the constructor also runs, resets all
 * parts together. update merges the update block from server replies: role data, changed heroes,
 * deleted heroes and items. diamondsTips records which diamond confirmations the player chose not
 * to see again.
 */
using System.Collections;
using LitJson;

public enum DiamondsTip
{
	CatBuy
}

/// <summary>
/// 玩家数据的总入口
/// </summary>
public class GameData
{
	public RoleData role;
	public HeroData hero;
	public BagData bag;
	public MallData mall;
	public MergyData mergy;
	public BattleData battle;
	public EquipData equip;
	public ActivityData activity;
	public WorldWarData worldWar;
	public ArrayList serverAllList;
	public ArrayList serverSelfList;
	//不再提示的钻石消费
	private ArrayList diamondsTips;

	public GameData()
	{
		clearAllData();
	}

	public GameManager Manager {
		get { return UnitySingleton<GameManager>.Instance; }
	}

	public void clearAllData()
	{
		role = new RoleData();
		hero = new HeroData();
		bag = new BagData();
		mall = new MallData();
		mergy = new MergyData();
		battle = new BattleData();
		equip = new EquipData();
		activity = new ActivityData();
		worldWar = new WorldWarData();
		serverAllList = new ArrayList();
		serverSelfList = new ArrayList();
		diamondsTips = new ArrayList();
	}

	public bool checkDiamondsTip(DiamondsTip tip)
	{
		return diamondsTips.Contains(tip);
	}

	public void addDiamondsTip(DiamondsTip tip)
	{
		// Adding the same tip twice keeps a single entry.
		if (!diamondsTips.Contains(tip)) {
			diamondsTips.Add(tip);
		}
	}

	/// <summary>
	/// 服务器回复里的update：角色属性、变化的英雄、删除的英雄、变化的物品(数量0为删除)
	/// </summary>
	public void update(JsonData msg)
	{
		// Viewing the JsonData as an IDictionary lets Contains test whether a key is present.
		IDictionary content = msg;
		if (content.Contains("role")) {
			role.initData(msg["role"]);
		}
		if (content.Contains("hero")) {
			hero.updateHeros(msg["hero"]);
		}
		if (content.Contains("del_hero")) {
			hero.delHeros(msg["del_hero"]);
		}
		if (content.Contains("item")) {
			for (int i = 0; i < msg["item"].Count; i++) {
				// An item with num 0 is deleted by id; any other num passes the whole item row to
				// bag.addItem.
				if ((int)msg["item"][i]["num"] == 0) {
					bag.delItem((int)msg["item"][i]["id"]);
				} else {
					bag.addItem(msg["item"][i]);
				}
			}
		}
	}
}
