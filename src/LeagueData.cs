/*
 * Holds a league's profile fields and turns server JSON into typed lists of members, log messages,
 * positions and godness entries. Each init method reads the node under the key "list", replaces
 * its collection with a fresh one and fills it by passing every entry through the base class's
 * json2info. The methods do not depend on each other, so each can run whenever its reply arrives.
 * A collection stays null until its method has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LeagueData : BaseData
{
    /// <summary>
    /// Filled by initMembers with MemberInfo entries, in the order the server sent them.
    /// </summary>
    public ArrayList memberList;
    public ArrayList logList;
    public ArrayList posList;
    /// <summary>
    /// Maps a godness id, as a boxed int, to its Godness. After initGodness it holds at least ids 1
    /// to 6.
    /// </summary>
    public Hashtable godnessList;

    public Position fei1;
    public Position fei2;

    public string feiName;

    public LeagueData()
    {
    }

    public int id { get; set; }

    public int level { get; set; }

    public int exp { get; set; }

    public int boss_id { get; set; }

    public int boss_max { get; set; }

    public int pray_num { get; set; }

    public int is_gift { get; set; }

    public int gift_level { get; set; }

    public string position { get; set; }

    public long donate_max { get; set; }

    public long donate_role_max { get; set; }

    public string title { get; set; }

    public string short_name { get; set; }

    public string type { get; set; }

    public string contact { get; set; }

    public string owner { get; set; }

    public string owner_name { get; set; }

    public string info { get; set; }

    public string killer { get; set; }

    public int flush_time { get; set; }

    public void init()
	{
	}

	public void initMembers(JsonData jsonData)
	{
		JsonData list = jsonData["list"];
		this.memberList = new ArrayList();
		// An empty array leaves memberList empty rather than null.
		for (int i = 0; i < list.Count; i++)
		{
			MemberInfo memberInfo = base.json2info<MemberInfo>(list[i]);
			this.memberList.Add(memberInfo);
		}
	}

	public void initLogs(JsonData jsonData)
	{
		JsonData list = jsonData["list"];
		this.logList = new ArrayList();
		for (int i = 0; i < list.Count; i++)
		{
			Message message = base.json2info<Message>(list[i]);
			this.logList.Add(message);
		}
	}

	public void initGodness(JsonData jsonData)
	{
		JsonData list = jsonData["list"];
		this.godnessList = new Hashtable();
		// Here "list" is read as a JSON object, not an array, so only its values are used and each
		// value's own id becomes the key. A repeated id makes Hashtable.Add throw.
		foreach (DictionaryEntry dictionaryEntry in (IDictionary)list)
		{
			Godness godness = base.json2info<Godness>((JsonData)dictionaryEntry.Value);
			this.godnessList.Add(godness.id, godness);
		}

		// Pads ids 1 to 6 with default Godness objects so lookups for those ids always find an
		// entry. For example, if the server sent ids 2 and 5, then ids 1, 3, 4 and 6 are added
		// with level and exp 0.
		for (int j = 1; j <= 6; j++)
		{
			if (!this.godnessList.Contains(j))
			{
				Godness godness2 = new Godness();
				godness2.id = j;
				this.godnessList.Add(godness2.id, godness2);
			}
		}
	}

	public void initPosition(JsonData jsonData)
	{
		JsonData list = jsonData["list"];
		// Entries keep server order; nothing here sorts them.
		this.posList = new ArrayList();
		for (int i = 0; i < list.Count; i++)
		{
			Position position = base.json2info<Position>(list[i]);
			this.posList.Add(position);
		}
	}

	public class MemberInfo
	{
        public MemberInfo()
        {
        }

        public string uid { get; set; }

        public string role_name { get; set; }

        public int vip { get; set; }

        public string mod { get; set; }

        public int level { get; set; }

        public int pos { get; set; }

        public int position { get; set; }

        public int online { get; set; }

        public int time { get; set; }

        public int point { get; set; }

        public int quality { get; set; }

        public int daily_point { get; set; }
    }

	public class Message
	{
        public Message()
        {
        }

        public string msg { get; set; }

        public string time { get; set; }
    }

	public class Position
	{
        public Position()
        {
        }

        public string uid { get; set; }

        public string role_name { get; set; }

        public int level { get; set; }

        public string mod { get; set; }

        public int quality { get; set; }

        public int pos { get; set; }

        public int order { get; set; }
    }

	public class Godness
	{
        public Godness()
        {
        }

        public int id { get; set; }

        public int level { get; set; }

        public int exp { get; set; }

        public JsonData effect { get; set; }
    }
}
