/*
 * Describes one inventory item as sent by the server, together with its cached base definition. It
 * also defines the numeric type codes, equipment slot names and stat keys used to filter and show
 * items. initItem links the item to its item_info through sysid. getProps turns a Major stat block
 * into a Hashtable holding only the nonzero stats, and parseProp fills a Major from a text form.
 */
using System.Collections;

public class ItemInfo
{
	public static int TypeEquip = 1;
	public static int TypeGift = 2;
	public static int TypeChest = 3;
	public static int TypeHero = 4;
	public static int TypeStuff = 5;
	public static int TypeBuff = 6;
	public static int TypeEnergy = 7;
	public static int TypePiece = 8;
	public static int TypeFood = 10;
	/// <summary>
	/// getItemByType in BagData treats 99 as every type except TypeEquip.
	/// </summary>
	public static int TypeNotEquip = 99;
	public static int KindStone = 1;
	public static int KindFood = 2;
	public static string EquipMainhand = "mainhand";
	public static string EquipOffhand = "offhand";
	public static string EquipChest = "chest";
	public static string EquipLegs = "legs";
	public static string EquipBelt = "belt";
	public static string EquipBoots = "boots";
	public static string EquipRing = "ring";
	public static string EquipAmulet = "amulet";
	public static string EquipHelm = "helm";
	public static string EquipGlove = "glove";
	/// <summary>
	/// The empty string means every slot, because the equip filters treat an empty equipType as
	/// matching any item that has an equip_type.
	/// </summary>
	public static string EquipAll = string.Empty;

	public static string prop_hp = "hp";
	public static string prop_atk = "atk";
	public static string prop_def = "def";
	public static string prop_crit = "crit";
	public static string prop_tenacity = "tenacity";
	public static string prop_hit = "hit";
	public static string prop_dodge = "dodge";
	public static string prop_speed = "speed";

	/// <summary>
	/// Stat block used for both the major and minor properties of an item.
	/// </summary>
	public class Major
	{
		public int hp { get; set; }
		public int atk { get; set; }
		public int def { get; set; }
		public int crit { get; set; }
		public int tenacity { get; set; }
		public int hit { get; set; }
		public int dodge { get; set; }
		public int speed { get; set; }
	}

	public item_info baseInfo;

	/// <summary>
	/// 0 marks an ordinary bag item; any other value sends the item to BagData's flagList.
	/// </summary>
	public int flag{ get; set; }

	public int id{ get; set; }

	public string sysid{ get; set; }

	public long num{ get; set; }

	public int level{ get; set; }

	public int quality{ get; set; }

	public int cpi{ get; set; }

	public Major major{ get; set; }

	public Major minor{ get; set; }

	public int addnum{ get; set; }

	public int is_lock { get; set; }

	public string prams{ get; set; }

	public void initItem ()
	{
		// Without a CacheData instance, baseInfo keeps its earlier value. A sysid missing from the
		// cache leaves baseInfo null and is logged.
		if (CacheData.Instance != null) {
			baseInfo = (item_info)CacheData.Instance.ItemList [sysid];
			if (baseInfo == null) {
				Debuger.Log ("sysid->" + sysid + "物品初始化错误！");
			}
		}
	}

	public Hashtable getMajorProps ()
	{
		return getProps (major);
	}

	public Hashtable getMinorProps ()
	{
		return getProps (minor);
	}

	public static Hashtable getProps (Major info)
	{
		Hashtable hp = new Hashtable ();
		// A null block yields an empty table.
		if (info == null) {
			info = new Major ();
		}
		// Zero stats are skipped, so a block with atk 50 and def 0 gives a table holding only atk
		// = 50.
		if (info.hp != 0) {
			hp.Add (prop_hp, info.hp);
		}
		if (info.atk != 0) {
			hp.Add (prop_atk, info.atk);
		}
		if (info.def != 0) {
			hp.Add (prop_def, info.def);
		}
		if (info.crit != 0) {
			hp.Add (prop_crit, info.crit);
		}
		if (info.tenacity != 0) {
			hp.Add (prop_tenacity, info.tenacity);
		}
		if (info.hit != 0) {
			hp.Add (prop_hit, info.hit);
		}
		if (info.dodge != 0) {
			hp.Add (prop_dodge, info.dodge);
		}
		if (info.speed != 0) {
			hp.Add (prop_speed, info.speed);
		}
		return hp;
	}

	public static ItemInfo createItemInfoByBaseId (string baseId, long num = 1)
	{
		// num defaults to 1, while id, flag and the stats stay at their defaults.
		ItemInfo itemInfo = new ItemInfo (){ sysid = baseId, num = num };
		itemInfo.initItem ();
		return itemInfo;
	}

	/// <summary>
	/// Splits the text on ';' into parts, splits each part on ':', and converts the second piece
	/// with Convert.ToInt32. "hp:100;atk:20" gives hp 100 and atk 20. Unknown keys are ignored, and
	/// a later repeat of a key overwrites the earlier value.
	/// </summary>
	public static Major parseProp (string propStr)
	{
		Major info = new Major ();
		string[] arrProps = StringUtil.Split (propStr, ";");
		for (int i = 0; i < arrProps.Length; i++) {
			string[] strProp = StringUtil.Split (arrProps [i], ":");
			if (strProp [0] == prop_hp) {
				info.hp = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_atk) {
				info.atk = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_def) {
				info.def = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_crit) {
				info.crit = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_tenacity) {
				info.tenacity = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_hit) {
				info.hit = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_dodge) {
				info.dodge = System.Convert.ToInt32 (strProp [1]);
			} else if (strProp [0] == prop_speed) {
				info.speed = System.Convert.ToInt32 (strProp [1]);
			}
		}
		return info;
	}
}
