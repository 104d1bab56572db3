// Stand-in for the game server: the player state it keeps in memory (accounts, roles, heroes, items).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public class Account
	{
		public string name, channel = "", uid, inviteCode;
		public int inviteCount;
		public HashSet<string> usedCodes = new HashSet<string>();
		public Dictionary<string, int> zones = new Dictionary<string, int>();	// zone id -> unix time of the last login there
		public Role role;
	}

	public class Role
	{
		public string role_name;
		public int level = 5, gold = 500, coin = 20000, fight_max = 5, share2, act_neko;
		public List<Hero> heroes = new List<Hero>();
		public List<Item> items = new List<Item>();
		public Dictionary<int, int> mallBuys = new Dictionary<int, int>();
		public int nekoLevel = 1, nekoNum, nekoExp;
		public HashSet<int> luckyShares = new HashSet<int>();
		public int shareDays; public string shareDate = "";
		public int score, mazeRow, mazeCol, nextPid = 1, nextItemId = 1;

		public int cpi { get { return heroes.Where(h => h.pos > 0).Sum(h => h.cpi); } }

		public Role(string name)
		{
			role_name = name;
			// pid 1..6: sysid, pos, quality, cpi, atk
			int[,] s = { { 101, 1, 3, 120, 60 }, { 102, 2, 3, 95, 45 }, { 103, 3, 3, 110, 55 }, { 104, 0, 3, 80, 40 }, { 105, 0, 4, 100, 50 }, { 106, 0, 2, 60, 30 } };
			string[] names = { "Red Knight", "Green Archer", "Blue Mage", "Grey Monk", "Gold Lancer", "Brown Scout" };
			for (int i = 0; i < 6; i++)
				heroes.Add(new Hero { pid = nextPid++, sysid = s[i, 0], name = names[i], mod = "hero" + s[i, 0], pos = s[i, 1], quality = s[i, 2], cpi = s[i, 3], atk = s[i, 4], master = i == 0 ? 1 : 0 });
			addItem("card_101", 8); addItem("exp1", 5); addItem("exp2", 7); addItem("shard_1", 3);
		}

		public Hero hero(int pid) { return heroes.Find(h => h.pid == pid); }

		public Item addItem(string sysid, int num)
		{
			Item it = items.Find(i => i.sysid == sysid);
			if (it == null) items.Add(it = new Item { id = nextItemId++, sysid = sysid });
			it.num += num;
			if (it.num <= 0) { it.num = 0; items.Remove(it); }
			return it;
		}

		public int count(string sysid) { Item it = items.Find(i => i.sysid == sysid); return it == null ? 0 : it.num; }
	}

	public class Hero
	{
		public int pid, sysid, quality, level = 1, pos, cpi, atk, master, upgrade_level, upgrade_cpi, upgrade_next_cpi = 10, open_skill = 2, skill_level = 1;
		public string name, mod;

		public JsonData ToJson()
		{
			return Js.Obj("pid", pid, "sysid", sysid, "name", name, "mod", mod, "quality", quality, "level", level, "pos", pos, "cpi", cpi, "atk", atk,
				"master", master, "upgrade_level", upgrade_level, "upgrade_cpi", upgrade_cpi, "upgrade_next_cpi", upgrade_next_cpi,
				"open_skill", open_skill, "skill_level", skill_level);
		}
	}

	public class Item
	{
		public int id, num, flag, level = 1, quality = 1, cpi;
		public string sysid;

		public JsonData ToJson() { return Js.Obj("id", id, "sysid", sysid, "num", num, "flag", flag, "level", level, "quality", quality, "cpi", cpi); }
	}

	// Small builders for the JSON replies: every number goes out as a JSON int.
	static class Js
	{
		public static JsonData Obj(params object[] kv)
		{
			JsonData d = new JsonData();
			d.SetJsonType(JsonType.Object);
			for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = Val(kv[i + 1]);
			return d;
		}

		public static JsonData Arr(IEnumerable<object> items)
		{
			JsonData d = new JsonData();
			d.SetJsonType(JsonType.Array);
			foreach (object o in items) d.Add(Val(o));
			return d;
		}

		static JsonData Val(object v)
		{
			if (v is JsonData j) return j;
			if (v is int i) return new JsonData(i);
			return new JsonData((string)v ?? "");
		}

		public static bool Has(JsonData d, string key) { return d != null && d.IsObject && d.ContainsKey(key) && d[key] != null; }

		public static JsonData Sub(JsonData d, string key, JsonType type)
		{
			if (!Has(d, key)) { d[key] = new JsonData(); d[key].SetJsonType(type); }
			return d[key];
		}

		// Reads an int that may have come as a JSON number or a numeric string; anything else throws.
		public static int Int(JsonData d, string key) { return int.Parse(d[key].ToString()); }

		public static string Str(JsonData d, string key) { return Has(d, key) ? d[key].ToString() : ""; }
	}
}
