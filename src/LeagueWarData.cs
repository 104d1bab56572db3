/*
 * Keeps the client state of a league war: the city map, the battle over one city, rankings, land
 * rewards and end-of-war reports. The raw JsonData arrays (map, members, top, and the list_ and
 * rank_ arrays) are set first, and the init methods turn them into typed lists. init must run
 * before initBattle, which swaps its city into mapList, and initBattle must run before joinEnemy,
 * which reads cityInfo and the two enemy lists. Each city in battle gets attack and defend
 * percentages that add up to 100 from getSelfPercent, where the side tied to the city's old
 * faction gets the faction bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LeagueWarData : BaseData
{
    /// <summary>
    /// The city being fought over, set by initBattle. The same object also replaces that city's
    /// entry in mapList.
    /// </summary>
    public Map cityInfo;
    /// <summary>
    /// Fighter lists for the current battle, built by initBattle and extended by joinEnemy.
    /// </summary>
    public ArrayList attackList;
    public ArrayList defendList;
    /// <summary>
    /// Ranking tables keyed by each player's rank number, built by initRankInfo.
    /// </summary>
    public Hashtable rankAttackList;
    public Hashtable rankDefendList;
    /// <summary>
    /// Every city parsed by init, sorted by ascending id.
    /// </summary>
    public ArrayList mapList;
    /// <summary>
    /// Only cities whose status is 1, in server order. Both init and initCityData rebuild it.
    /// </summary>
    public ArrayList battleList;
    public ArrayList memberList;


    /// <summary>
    /// Percentage of all cities, from 0 to 100, whose defend value is faction 1, 2 or 3
    /// respectively.
    /// </summary>
    public float getPer1;
    public float getPer2;
    public float getPer3;

    public CityInfoData landAward;

    public HangInfo hangInfo;

    public int startTime;

    public EndWarInfo endWarInfo;

    public ScoreInfo scoreInfo;

    public LeagueWarData()
    {
    }

    public int hp { get; set; }

    public int hp_max { get; set; }

    public int super { get; set; }

    public string owner_id { get; set; }

    public string owner_name { get; set; }

    public string war { get; set; }

    public int myRank { get; set; }

    public int pos { get; set; }

    public int morale { get; set; }

    public int hurt { get; set; }

    public int agree { get; set; }

    public int city_tips { get; set; }

    public string res { get; set; }

    public string glory_res { get; set; }

    public string name1 { get; set; }

    public string name2 { get; set; }

    public string name3 { get; set; }

    public string longname1 { get; set; }

    public string longname2 { get; set; }

    public string longname3 { get; set; }

    public int paynum { get; set; }

    public int life_num { get; set; }

    public int auto { get; set; }

    public int auto_res { get; set; }

    public int reset_time { get; set; }

    public int server_time { get; set; }

    public int today_time { get; set; }

    public int num { get; set; }

    public int expireTime { get; set; }

    public int type { get; set; }

    public int success { get; set; }

    public int league { get; set; }

    public int remain { get; set; }

    public JsonData[] list_defend { get; set; }

    public JsonData[] list_attack { get; set; }

    public JsonData[] rank_defend { get; set; }

    public JsonData[] rank_attack { get; set; }

    public JsonData city { get; set; }

    public JsonData[] members { get; set; }

    public JsonData[] top { get; set; }

    public List<RankPlayerInfo> topList { get; set; }

    public int cd { get; set; }

    public JsonData[] map { get; set; }

    public int rank { get; set; }

    public void init()
	{
		this.mapList = new ArrayList();
		this.battleList = new ArrayList();
		float faction1Count = 0f;
		float faction2Count = 0f;
		float faction3Count = 0f;
        for (int i = 0; i < this.map.Length; i++)
		{
            Map map = base.json2info<Map>(this.map[i]);
            this.mapList.Add(map);
            // Looks up the static city config by id. The Hashtable indexer returns null for an id
            // it does not hold.
            map.city = (league_war_city)Cache.LeagueWarCityList[map.id];
			// Status 1 marks a city under battle. Only these cities get percentages and go into
			// battleList.
			if (map.status == 1)
			{
                // When the defender is the city's old faction, the defender's kills are scaled
                // with the faction bonus and the attacker gets the remainder; otherwise the roles
                // swap. For example, with bonus 20, the defender as old faction, defend_kill 60
                // and attack_kill 40: defend_per = 0.6 * 80 + 20 = 68 and attack_per = 32.
                map.selfOldCity = (map.city.old_faction == map.defend);
                if (!map.selfOldCity)
				{
                    map.attack_per = this.getSelfPercent(map, map.attack_kill);
                    map.defend_per = 100f - map.attack_per;
				}
				else
				{
                    map.defend_per = this.getSelfPercent(map, map.defend_kill);
                    map.attack_per = 100f - map.defend_per;
				}
                this.battleList.Add(map);
			}
            // Ownership is counted from the defend field for every city, not just those in battle.
            if (map.defend == 1)
			{
				faction1Count += 1f;
			}
            else if (map.defend == 2)
			{
				faction2Count += 1f;
			}
            else if (map.defend == 3)
			{
				faction3Count += 1f;
			}
		}
        // The sort runs after the loop, so battleList keeps server order while mapList ends up
        // ordered by id.
        this.mapList.Sort(new LeagueWarData.CityCompare());
        // The counts are floats, so the division is not truncated. For example, 3 of 12 cities
        // gives 3 / 12 * 100 = 25.
        this.getPer1 = faction1Count / this.map.Length * 100f;
        this.getPer2 = faction2Count / this.map.Length * 100f;
        this.getPer3 = faction3Count / this.map.Length * 100f;
        this.initMembers();
	}

	public void initMembers()
	{
		// Replaced on every call. Each MemberInfo is parsed from the raw members array.
		this.memberList = new ArrayList();
		for (int i = 0; i < this.members.Length; i++)
		{
			LeagueData.MemberInfo memberInfo = base.json2info<LeagueData.MemberInfo>(this.members[i]);
			this.memberList.Add(memberInfo);
		}
	}

	public void initLandAward(JsonData msg)
	{
        // Must be set before getResByType or getCityByType, which read its res and city tables.
        this.landAward = base.json2info<CityInfoData>(msg);
	}

	/// <summary>
	/// pRank 1 and 2 pick c1 and c2, and any other value falls back to c3. Type 1 to 4 picks h1 to
	/// h4, and any other type, including 5, yields an empty string.
	/// </summary>
	public string getResByType(int type, int pRank)
	{
		ResInfo resInfo;
		if (pRank == 1)
		{
            resInfo = this.landAward.res.c1;
		}
		else if (pRank == 2)
		{
            resInfo = this.landAward.res.c2;
		}
		else
		{
            resInfo = this.landAward.res.c3;
		}
		string result = string.Empty;
		switch (type)
		{
		case 1:
			result = resInfo.h1;
			break;
		case 2:
			result = resInfo.h2;
			break;
		case 3:
			result = resInfo.h3;
			break;
		case 4:
			result = resInfo.h4;
			break;
		}
		return result;
	}

	/// <summary>
	/// Uses the same selection as getResByType, but over the city table, and returns 0 for a type
	/// outside 1 to 4.
	/// </summary>
	public int getCityByType(int type, int pRank)
	{
		CityInfo cityInfo;
		if (pRank == 1)
		{
            cityInfo = this.landAward.city.c1;
		}
		else if (pRank == 2)
		{
            cityInfo = this.landAward.city.c2;
		}
		else
		{
            cityInfo = this.landAward.city.c3;
		}
		int result = 0;
		switch (type)
		{
		case 1:
			result = cityInfo.h1;
			break;
		case 2:
			result = cityInfo.h2;
			break;
		case 3:
			result = cityInfo.h3;
			break;
		case 4:
			result = cityInfo.h4;
			break;
		}
		return result;
	}

	public void initBattle()
	{
		// Rebuilt from top on each call, which discards any list set by initTopData.
		this.topList = new List<RankPlayerInfo>();
		for (int i = 0; i < this.top.Length; i++)
		{
            this.topList.Add(base.json2info<RankPlayerInfo>(this.top[i]));
		}

		this.cityInfo = base.json2info<Map>(this.city);
		// The loop bound is map.Length while it indexes mapList, so init must have filled mapList
		// from the same map array. The match is by id, so the id sort in init does not matter. The
		// first match is replaced by cityInfo and the loop stops.
		for (int j = 0; j < this.map.Length; j++)
		{
			Map map = (Map)this.mapList[j];
            if (map.id == this.cityInfo.id)
			{
                this.mapList[j] = this.cityInfo;
				break;
			}
		}

        this.cityInfo.city = (league_war_city)Cache.LeagueWarCityList[this.cityInfo.id];
        // If the city has no cached config, the method stops here, and attackList and defendList
        // keep whatever they held before.
        if (this.cityInfo.city == null)
		{
			return;
		}
        // Applies the same old-faction rule as init, here to the city being fought over.
        this.cityInfo.selfOldCity = (this.cityInfo.city.old_faction == this.cityInfo.defend);
        if (!this.cityInfo.selfOldCity)
		{
            this.cityInfo.attack_per = this.getSelfPercent(this.cityInfo, this.cityInfo.attack_kill);
            this.cityInfo.defend_per = 100f - this.cityInfo.attack_per;
		}
		else
		{
            this.cityInfo.defend_per = this.getSelfPercent(this.cityInfo, this.cityInfo.defend_kill);
            this.cityInfo.attack_per = 100f - this.cityInfo.defend_per;
		}
		this.attackList = new ArrayList();
		this.defendList = new ArrayList();
		for (int k = 0; k < this.list_defend.Length; k++)
		{
			Enemy enemy = base.json2info<Enemy>(this.list_defend[k]);
			this.defendList.Add(enemy);
			// The parsed hp values are overwritten, so every fighter listed at battle start begins
			// at 20 of 20. The list holds this same object, so the change shows there too.
			enemy.hp = enemy.hp_max = 20;
		}

		for (int i = 0; i < this.list_attack.Length; i++)
		{
			Enemy enemy = base.json2info<Enemy>(this.list_attack[i]);
			this.attackList.Add(enemy);
			enemy.hp = enemy.hp_max = 20;
		}
	}

	public void initTopData(JsonData msg)
	{
		// Replaces topList with the entries of the "list" array in msg.
		JsonData jsonData = msg["list"];
		this.topList = new List<RankPlayerInfo>();
		for (int i = 0; i < jsonData.Count; i++)
		{
			this.topList.Add(base.json2info<RankPlayerInfo>(jsonData[i]));
		}
	}

	/// <summary>
	/// Adds a newly arriving fighter to one side of the current battle. A league_id equal to
	/// cityInfo.attack joins attackList, and any other id joins defendList. Its hp fields stay as
	/// parsed instead of being reset to 20 as in initBattle.
	/// </summary>
	public Enemy joinEnemy(JsonData msg)
	{
		Enemy enemy = base.json2info<Enemy>(msg);
		if (this.cityInfo.attack == enemy.league_id)
		{
			this.attackList.Add(enemy);
		}
		else
		{
			this.defendList.Add(enemy);
		}

		return enemy;
	}

	public void initRankInfo()
	{
		this.rankAttackList = new Hashtable();
		this.rankDefendList = new Hashtable();
		for (int i = 0; i < this.rank_defend.Length; i++)
		{
			RankPlayerInfo rankPlayerInfo = base.json2info<RankPlayerInfo>(this.rank_defend[i]);
			// Keyed by rank, so two entries with the same rank make Hashtable.Add throw.
			this.rankDefendList.Add(rankPlayerInfo.rank, rankPlayerInfo);
		}

		for (int j = 0; j < this.rank_attack.Length; j++)
		{
			RankPlayerInfo rankPlayerInfo = base.json2info<RankPlayerInfo>(this.rank_attack[j]);
			this.rankAttackList.Add(rankPlayerInfo.rank, rankPlayerInfo);
		}
	}

	/// <summary>
	/// Wraps the name in bracketed colour tags closed by [-]. Leagues 1 and 2 each get their own
	/// colour, and every other id gets the third.
	/// </summary>
	public string getLeagueColorStr(int leagueId, string name)
	{
        string result;
		if (leagueId == 1)
		{
            result = "[00ff00]" + name + "[-]";
		}
		else if (leagueId == 2)
		{
            result = "[ff6441]" + name + "[-]";
		}
		else
		{
            result = "[00E4FF]" + name + "[-]";
		}
		return result;
	}

	/// <summary>
	/// Returns the short or long name for ids 1 to 3, and an empty string for any other id.
	/// </summary>
	public string getLeagueName(int id, bool isShort)
	{
		if (id == 1)
		{
			if (isShort)
			{
				return this.name1;
			}
			return this.longname1;
		}
		else
		{
			if (id == 2)
			{
				if (isShort)
				{
					return this.name2;
				}
				return this.longname2;
			}
			else
			{
				if (id != 3)
				{
					return string.Empty;
				}
				if (isShort)
				{
					return this.name3;
				}
				return this.longname3;
			}
		}
	}

	/// <summary>
	/// Scales one side's kill share into the range above the faction bonus. For example, with bonus
	/// 20 and kills 30 of 100: 0.3 * 80 + 20 = 44. When both kill counts are zero the sides share
	/// the range evenly: 0.5 * 80 + 20 = 60.
	/// </summary>
	public int getSelfPercent(Map mInfo, string count)
	{
        // Kill counts arrive as strings and are parsed with Convert.ToInt64, which throws on
        // non-numeric text. Their sum is held as a float, so count / total is a fraction.
        float total = Convert.ToInt64(mInfo.defend_kill) + Convert.ToInt64(mInfo.attack_kill);
        // Mathf.RoundToInt gives a whole number, so the other side's 100 minus this value keeps
        // the pair summing to exactly 100.
        return Mathf.RoundToInt((total == 0 ? 0.5f : Convert.ToInt64(count) / total) * (100 - mInfo.city.faction_bonus) + mInfo.city.faction_bonus);
	}

	public void initHangInfo(JsonData msg)
	{
        this.hangInfo = base.json2info<HangInfo>(msg);
	}

	public void initEndWarInfo(JsonData msg)
	{
        // Parses each raw entry of reports into a Report in a new reportList, replacing any
        // earlier list.
        this.endWarInfo = base.json2info<EndWarInfo>(msg);
        this.endWarInfo.reportList = new List<Report>();
        for (int i = 0; i < this.endWarInfo.reports.Length; i++)
		{
            LeagueWarData.Report report = base.json2info<LeagueWarData.Report>(this.endWarInfo.reports[i]);
            this.endWarInfo.reportList.Add(report);
		}
	}

	public void initScoreInfo(JsonData msg)
	{
        // Parses the score reply, then converts its raw list array into ScorePlayerInfo entries;
        // logs stays as raw JSON.
        this.scoreInfo = base.json2info<ScoreInfo>(msg);
        this.scoreInfo.scoreList = new List<ScorePlayerInfo>();
        for (int i = 0; i < this.scoreInfo.list.Length; i++)
		{
            LeagueWarData.ScorePlayerInfo item = base.json2info<ScorePlayerInfo>(this.scoreInfo.list[i]);
            this.scoreInfo.scoreList.Add(item);
		}
	}

	public void initCityData(JsonData msg)
	{
		// Rebuilds battleList from the map array with fresh Map objects and the same percentage
		// rule as init. mapList, cityInfo and the ownership shares are left as they were.
		this.battleList = new ArrayList();
		for (int i = 0; i < this.map.Length; i++)
		{
            Map map = base.json2info<Map>(this.map[i]);
            map.city = (league_war_city)Cache.LeagueWarCityList[map.id];
			if (map.status == 1)
			{
                map.selfOldCity = (map.city.old_faction == map.defend);
                if (!map.selfOldCity)
				{
                    map.attack_per = this.getSelfPercent(map, map.attack_kill);
                    map.defend_per = 100f - map.attack_per;
				}
				else
				{
                    map.defend_per = this.getSelfPercent(map, map.defend_kill);
                    map.attack_per = 100f - map.defend_per;
				}
                this.battleList.Add(map);
			}
		}
	}

    /// <summary>
    /// Orders Map objects by ascending id, using the difference of the two ids.
    /// </summary>
    internal class CityCompare : IComparer
    {
        public CityCompare()
        {
        }

        public int Compare(object x, object y)
        {
            Map map = (Map)x;
            Map map2 = (Map)y;
            return map.id - map2.id;
        }
    }

    /// <summary>
    /// One city's war state. defend and attack hold league ids, and kills arrive as numeric
    /// strings. The public fields are filled on the client: city from Cache, and selfOldCity and
    /// both percentages from the old-faction rule.
    /// </summary>
    public class Map
    {
        public float defend_per;
        public float attack_per;
        public league_war_city city;
        public bool selfOldCity;
        public Map()
        {
        }

        public int id { get; set; }

        public int status { get; set; }

        public int defend { get; set; }

        public int attack { get; set; }

        public string defend_kill { get; set; }

        public string attack_kill { get; set; }

        public int attack_men { get; set; }

        public int defend_men { get; set; }

        public int step { get; set; }

        public int end_time { get; set; }
    }

    public class Enemy
    {
        public Enemy()
        {
        }

        public string uid { get; set; }

        public string role_name { get; set; }

        public int cpi { get; set; }

        public string mod { get; set; }

        public int vip { get; set; }

        public int quality { get; set; }

        public int level { get; set; }

        public string short_name { get; set; }

        public int hp { get; set; }

        public int hp_max { get; set; }

        public int league_id { get; set; }
    }

    /// <summary>
    /// Used for the top list and for the attack and defend rankings, where rank is the key.
    /// </summary>
    public class RankPlayerInfo
    {
        public RankPlayerInfo()
        {
        }

        public string uid { get; set; }

        public string role_name { get; set; }

        public string mod { get; set; }

        public int quality { get; set; }

        public int kill { get; set; }

        public int rank { get; set; }

        public int league_id { get; set; }

        public string league_short { get; set; }

        public int position { get; set; }

        public int pos { get; set; }

        public int score { get; set; }
    }

    public class RankInfo
    {
        public RankInfo()
        {
        }

        public int c3 { get; set; }

        public int c2 { get; set; }

        public int c1 { get; set; }
    }

    public class Rank
    {
        public Rank()
        {
        }

        public RankInfo h1 { get; set; }

        public RankInfo h2 { get; set; }

        public RankInfo h3 { get; set; }

        public RankInfo h4 { get; set; }

        public RankInfo h5 { get; set; }
    }

    public class CityInfo
    {
        public CityInfo()
        {
        }

        public int h1 { get; set; }

        public int h2 { get; set; }

        public int h3 { get; set; }

        public int h4 { get; set; }

        public int h5 { get; set; }
    }

    public class City
    {
        public City()
        {
        }

        public CityInfo c1 { get; set; }

        public CityInfo c2 { get; set; }

        public CityInfo c3 { get; set; }
    }

    public class ResInfo
    {
        public ResInfo()
        {
        }

        public string h1 { get; set; }

        public string h2 { get; set; }

        public string h3 { get; set; }

        public string h4 { get; set; }

        public string h5 { get; set; }
    }

    public class Res
    {
        public Res()
        {
        }

        public ResInfo c1 { get; set; }

        public ResInfo c2 { get; set; }

        public ResInfo c3 { get; set; }
    }

    /// <summary>
    /// The land award reply. getResByType and getCityByType read its res and city members.
    /// </summary>
    public class CityInfoData
    {
        public CityInfoData()
        {
        }

        public int award_1 { get; set; }

        public int award_2 { get; set; }

        public int award_3 { get; set; }

        public int award_4 { get; set; }

        public int award_5 { get; set; }

        public int get_1 { get; set; }

        public int get_2 { get; set; }

        public int get_3 { get; set; }

        public int get_4 { get; set; }

        public int get_5 { get; set; }

        public Rank rank { get; set; }

        public City city { get; set; }

        public Res res { get; set; }
    }

    public class HangInfo
    {
        public HangInfo()
        {
        }

        public int num { get; set; }

        public int paynum { get; set; }

        public int auto { get; set; }

        public int auto_num { get; set; }

        public string auto_res { get; set; }
    }

    public class Report
    {
        public Report()
        {
        }

        public int id { get; set; }

        public int attack { get; set; }

        public int defend { get; set; }

        public int win { get; set; }

        public double attack_rate { get; set; }

        public double defend_rate { get; set; }
    }

    public class EndWarInfo
    {
        public EndWarInfo()
        {
        }

        public int round { get; set; }

        public string next { get; set; }

        public List<Report> reportList;

        public JsonData[] reports { get; set; }
    }

    public class ScoreInfo
    {
        public ScoreInfo()
        {
        }

        public int cd { get; set; }

        public int clear { get; set; }

        public JsonData[] logs { get; set; }

        public JsonData[] list { get; set; }

        public int rank { get; set; }

        public int score { get; set; }

        public List<ScorePlayerInfo> scoreList;
    }

    public class ScorePlayerInfo
    {
        public ScorePlayerInfo()
        {
        }

        public string uid { get; set; }

        public string role_name { get; set; }

        public int quality { get; set; }

        public string mod { get; set; }

        public int rank { get; set; }

        public int score { get; set; }

        public int league_id { get; set; }

        public int pos { get; set; }

        public int cd { get; set; }
    }
}
