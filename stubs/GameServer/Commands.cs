// Stand-in for the game server: the TCP commands, each reply computed from the request, the account state and the config tables.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		// Error codes (keys of ErrorCodeList in Data/cache.json).
		public const int UnknownCommand = 1, NoRole = 2, BadRequest = 3, NameEmpty = 4, NameTaken = 5, HasRole = 6, NoSuchGoods = 7,
			BuyLimit = 8, NoGold = 9, NoCoin = 10, BadCode = 11, CodeUsed = 12, ShareClaimed = 13, SharedToday = 14, NoHero = 15,
			HeroIsMaster = 16, HeroInLineup = 17, BadSlot = 18, MaxQuality = 19, MaxUpgrade = 20, NoCards = 21;

		class Refused : Exception { public int Code; }

		static void Need(bool ok, int code) { if (!ok) throw new Refused { Code = code }; }

		static readonly string[] RoleCommands = { "Mall_getinfo", "Mall_buy", "ActNeko_getinfo", "ActNeko_knock", "ActGift_getinfo", "ActGift_fetch",
			"ActShare_getinfo2", "ActShare_reward", "ActShare_reward2", "RoleHero_sell", "RoleTeam_sethero", "RoleWake_start", "Roleupgrade_start",
			"Maze_run", "WorldWar_getFInfo" };

		readonly int startTime;
		readonly string[][] notices = {
			new[] { "Welcome", "1", "Welcome to the game. Zone 3 is open now." },
			new[] { "Maintenance", "2", "Zone 1 is down for maintenance." } };
		readonly object[][] bots = { new object[] { "Iron Wolves", 900 }, new object[] { "Red Lotus", 600 }, new object[] { "Sky Riders", 300 } };

		// Runs under the state lock; a refusal throws Refused, a malformed request any other exception.
		JsonData Command(string cmd, JsonData d, Conn conn)
		{
			switch (cmd)
			{
				case "Role_version": return Js.Obj("version", CacheVersion, "cache", 7);
				case "Notice_getinfo":
					return Js.Obj("list", Js.Arr(notices.Select(n => Js.Obj("title", n[0], "tag", n[1], "content", n[2], "version", "1." + MinClient, "time", startTime))));
				case "Role_getUid":
				{
					string user = Js.Str(d, "userName");
					Need(user != "", BadRequest);
					Account a = Acc(user, true);
					return Js.Obj("uid", a.uid, "level", a.role == null ? 0 : a.role.level, "role_name", a.role == null ? "" : a.role.role_name);
				}
				case "Role_logins": return Login(d, conn);
				case "Role_create": return Create(d, conn);
			}
			Need(RoleCommands.Contains(cmd), UnknownCommand);
			Account acc = conn.user == null ? null : Acc(conn.user, false);
			Need(acc != null && acc.role != null, NoRole);
			Role r = acc.role;
			JsonData up = Js.Obj();
			switch (cmd)
			{
				case "Mall_getinfo":
				{
					JsonData logs = Js.Obj();
					foreach (KeyValuePair<int, int> b in r.mallBuys) logs[b.Key.ToString()] = b.Value;
					return Js.Obj("logs", logs);
				}
				case "Mall_buy":
				{
					int id = Js.Int(d, "id"), num = Js.Int(d, "num");
					JsonData row = Row("MallList", id.ToString());
					Need(row != null, NoSuchGoods);
					Need(num >= 1, BadRequest);
					int had = r.mallBuys.GetValueOrDefault(id), max = (int)row["buy_max"];
					Need(max <= 0 || (long)had + num <= max, BuyLimit);
					long price = (long)Num((string)row["buy_money"]) * num;
					Need(r.gold >= price, NoGold);
					r.gold -= (int)price;
					r.mallBuys[id] = had + num;
					Js.Sub(up, "role", JsonType.Object)["gold"] = r.gold;
					Give(r, (string)row["buy_value"], num, up);
					return Js.Obj("id", id, "buy_num", had + num, "update", up);
				}
				case "ActNeko_getinfo": return Js.Obj("level", r.nekoLevel, "num", r.nekoNum, "exp", r.nekoExp, "crit", 1);
				case "ActNeko_knock":
				{
					int free = int.Parse(Setting("act_neko_free")), cost = 0;
					if (r.nekoNum >= free)
					{
						cost = Num((string)(Row("ActNekoPriceList", (r.nekoNum - free + 1).ToString()) ?? Last("ActNekoPriceList"))["price"]);
						Need(r.gold >= cost, NoGold);
					}
					r.gold -= cost;
					int crit = (r.nekoNum + 1) % 3 == 0 ? 2 : 1, top = cache["ActNekoList"].Count - 1;
					r.coin += Num((string)NekoRow(r.nekoLevel)["coin"]) * crit;
					r.nekoExp += 10;
					while (r.nekoLevel < top && r.nekoExp >= (int)NekoRow(r.nekoLevel)["exp"])
					{
						r.nekoExp -= (int)NekoRow(r.nekoLevel)["exp"];
						r.nekoLevel++;
					}
					r.nekoNum++;
					return Js.Obj("level", r.nekoLevel, "num", r.nekoNum, "exp", r.nekoExp, "crit", crit, "update", Js.Obj("role", Js.Obj("coin", r.coin, "gold", r.gold)));
				}
				case "ActGift_getinfo": return Js.Obj("code", acc.inviteCode, "count", acc.inviteCount);
				case "ActGift_fetch":
				{
					string code = Js.Str(d, "id").Trim();
					Account owner = accounts.Values.FirstOrDefault(x => x != acc && x.inviteCode == code);
					Need(code == "GIFT2026" || owner != null, BadCode);
					Need(!acc.usedCodes.Contains(code), CodeUsed);
					acc.usedCodes.Add(code);
					string reward = owner == null ? "gold:50" : "coin:500";
					if (owner != null) owner.inviteCount++;
					Give(r, reward, 1, up);
					return Js.Obj("id", code, "reward", reward, "update", up);
				}
				case "ActShare_getinfo2": return Js.Obj("day", r.shareDate == Day(0) ? r.shareDays : 0);
				case "ActShare_reward":
				{
					int id = Js.Int(d, "id");
					Need(!r.luckyShares.Contains(id), ShareClaimed);
					r.luckyShares.Add(id);
					Give(r, "gold:20", 1, up);
					return Js.Obj("id", id, "update", up);
				}
				case "ActShare_reward2":
				{
					Need(r.shareDate != Day(0), SharedToday);
					r.shareDays = r.shareDate == Day(-1) ? r.shareDays + 1 : 1;
					r.shareDate = Day(0);
					r.share2 = 1;
					Give(r, Setting("act_share_res"), 1, up);
					Js.Sub(up, "role", JsonType.Object)["share2"] = r.share2;
					return Js.Obj("day", r.shareDays, "update", up);
				}
				case "RoleHero_sell":
				{
					Hero h = r.hero(Js.Int(d, "pid"));
					Need(h != null, NoHero);
					Need(h.master == 0, HeroIsMaster);
					Need(h.pos == 0, HeroInLineup);
					r.heroes.Remove(h);
					r.coin += h.quality * 500;
					up["del_hero"] = Js.Arr(new object[] { h.pid });
					up["role"] = Js.Obj("coin", r.coin);
					// Selling a quality-4+ hero completes a collection; its reward is given and listed in combo.
					JsonData combo = Js.Arr(new object[0]);
					if (h.quality >= 4)
					{
						combo.Add(Js.Obj("sysid", "gold", "num", h.quality * 10));
						Give(r, "gold:" + h.quality * 10, 1, up);
					}
					return Js.Obj("pid", h.pid, "combo", combo, "update", up);
				}
				case "RoleTeam_sethero":
				{
					int pid = Js.Int(d, "pid"), pos = Js.Int(d, "pos");
					Need(pos >= 1 && pos <= r.fight_max, BadSlot);
					Hero h = r.hero(pid);
					Need(h != null, NoHero);
					List<object> changed = new List<object>();
					Hero there = r.heroes.Find(x => x.pos == pos && x != h);
					if (there != null) { there.pos = 0; changed.Add(there.ToJson()); }
					h.pos = pos;
					changed.Add(h.ToJson());
					return Js.Obj("pid", pid, "pos", pos, "update", Js.Obj("hero", Js.Arr(changed), "role", Js.Obj("cpi", r.cpi)));
				}
				case "RoleWake_start":
				{
					Hero h = r.hero(Js.Int(d, "pid"));
					Need(h != null, NoHero);
					Need(h.quality < 5, MaxQuality);
					Need(r.coin >= 5000, NoCoin);
					h.quality++;
					h.cpi += 20;
					r.coin -= 5000;
					h.upgrade_next_cpi = h.upgrade_level < UpgradeMax(h.quality) ? (h.upgrade_level + 1) * 10 : 0;
					return Js.Obj("pid", h.pid, "update", Js.Obj("hero", Js.Arr(new object[] { h.ToJson() }), "role", Js.Obj("coin", r.coin, "cpi", r.cpi)));
				}
				case "Roleupgrade_start":
				{
					Hero h = r.hero(Js.Int(d, "pid"));
					Need(h != null, NoHero);
					int max = UpgradeMax(h.quality);
					JsonData row = Row("HeroUpgradeList", h.quality + "_" + (h.upgrade_level + 1));
					Need(h.upgrade_level < max && row != null, MaxUpgrade);
					int cost = Num((string)row["extra_req"]);
					Need(r.coin >= cost, NoCoin);
					string card = (string)Row("HeroList", h.sysid.ToString())["hero_card"];
					int need = (int)row[h.master == 1 ? "card_num_special" : "card_num"];
					Need(r.count(card) >= need, NoCards);
					if (need > 0) up["item"] = Js.Arr(new object[] { r.addItem(card, -need).ToJson() });
					r.coin -= cost;
					h.upgrade_level++;
					h.upgrade_cpi = h.upgrade_level * 10;
					h.upgrade_next_cpi = h.upgrade_level < max ? (h.upgrade_level + 1) * 10 : 0;
					h.cpi += 10;
					up["hero"] = Js.Arr(new object[] { h.ToJson() });
					up["role"] = Js.Obj("coin", r.coin, "cpi", r.cpi);
					return Js.Obj("pid", h.pid, "update", up);
				}
				case "Maze_run":
				{
					int row = Js.Int(d, "row"), col = Js.Int(d, "col");
					Need(row >= 0 && col >= 0, BadRequest);
					r.mazeRow = row;
					r.mazeCol = col;
					return Js.Obj("row", row, "col", col);
				}
				default: // WorldWar_getFInfo: the bots and every role, best score first; this role is always shown
				{
					var all = bots.Select(b => new { name = (string)b[0], score = (int)b[1], acc = (Account)null })
						.Concat(accounts.Values.Where(x => x.role != null).Select(x => new { name = x.role.role_name, score = x.role.score, acc = x }))
						.OrderByDescending(e => e.score).ThenBy(e => e.name, StringComparer.Ordinal).ToList();
					List<object> list = all.Take(5).Select((e, i) => (object)Js.Obj("rank", i + 1, "name", e.name, "score", e.score)).ToList();
					int mine = all.FindIndex(e => e.acc == acc);
					if (mine >= 5) list[4] = Js.Obj("rank", mine + 1, "name", r.role_name, "score", r.score);
					return Js.Obj("list", Js.Arr(list), "score", r.score);
				}
			}
		}

		JsonData Login(JsonData d, Conn conn)
		{
			string user = Js.Str(d, "userName");
			Need(user != "", BadRequest);
			Account a = Acc(user, true);
			string ch = Js.Str(d, "channel");
			if (ch == "") ch = Js.Str(d, "channelEx");
			if (ch != "") a.channel = ch;
			int now = Now();
			a.zones[conn.zone] = now;
			conn.user = user;
			JsonData res = Js.Obj("version", CacheVersion, "client", MinClient, "client_url", Js.Str(d, "package") + "|https://127.0.0.1/update",
				"cache_url", "http://127.0.0.1:" + httpPort + "/cache/" + CacheVersion + "/", "server_id", int.Parse(conn.zone), "server_time", now);
			Role r = a.role;
			if (r == null) { res["create"] = 1; return res; }
			res["uid"] = a.uid; res["role_name"] = r.role_name; res["level"] = r.level; res["gold"] = r.gold; res["coin"] = r.coin;
			res["cpi"] = r.cpi; res["fight_max"] = r.fight_max; res["share2"] = r.share2; res["act_neko"] = r.act_neko;
			res["hero"] = Js.Obj("list", Js.Arr(r.heroes.Select(h => h.ToJson())));
			JsonData bag = Js.Obj();
			foreach (Item it in r.items) bag[it.id.ToString()] = it.ToJson();
			res["bag"] = Js.Obj("list", bag, "max", 200);
			res["activity"] = Js.Obj("shareData", Js.Obj("image", "http://127.0.0.1:" + httpPort + "/share.jpg"));
			return res;
		}

		JsonData Create(JsonData d, Conn conn)
		{
			string user = Js.Str(d, "userName");
			if (user == "") user = conn.user ?? "";
			Need(user != "", BadRequest);
			string name = Js.Str(d, "roleName").Trim();
			Need(name != "", NameEmpty);
			Need(!accounts.Values.Any(x => x.role != null && x.role.role_name == name), NameTaken);
			Account a = Acc(user, true);
			Need(a.role == null, HasRole);
			a.role = new Role(name);
			conn.user = user;
			return Js.Obj("uid", a.uid, "role_name", name);
		}

		// Adds "sysid:n;sysid:n" times mult: gold and coin to the role, the rest to the bag; notes the changes in up.
		void Give(Role r, string res, int mult, JsonData up)
		{
			foreach (string part in res.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string id = part.Split(':')[0];
				int n = Num(part) * mult;
				if (id == "gold") Js.Sub(up, "role", JsonType.Object)["gold"] = r.gold += n;
				else if (id == "coin") Js.Sub(up, "role", JsonType.Object)["coin"] = r.coin += n;
				else Js.Sub(up, "item", JsonType.Array).Add(r.addItem(id, n).ToJson());
			}
		}

		static int Num(string res) { return int.Parse(res.Split(':')[1]); }

		static string Day(int offset) { return DateTime.Now.Date.AddDays(offset).ToString("yyyy-MM-dd"); }

		JsonData Row(string table, string key) { JsonData t = cache[table]; return t.ContainsKey(key) ? t[key] : null; }

		JsonData Last(string table) { return cache[table][cache[table].Count - 1]; }

		JsonData NekoRow(int level) { return Row("ActNekoList", level.ToString()) ?? Last("ActNekoList"); }

		string Setting(string key) { return (string)cache["SettingInfo"][key]["value"]; }

		// hero_upgrade_max "q:max;q:max" -> the max upgrade level of a quality (0 when not listed)
		int UpgradeMax(int quality)
		{
			foreach (string p in Setting("hero_upgrade_max").Split(';'))
				if (p.Split(':')[0] == quality.ToString()) return Num(p);
			return 0;
		}
	}
}
