/*
 * Holds exchange, tavern, compose and map replies, each converted from JSON by its own method.
 * init turns every value of the item object into a MergyItem and initialises its item info.
 * initTavernInfo only parses the tavern reply, so TavernInfo.init must be called afterwards to
 * build the player lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MergyData : BaseData
{
    public MergyData()
    {
    }

    public int flush_num { get; set; }

    public int cost { get; set; }

    public JsonData item { get; set; }

    public ArrayList changeList;

    public int equipTip { get; set; }

    public int heroTip { get; set; }

    public int select { get; set; }

    public int max { get; set; }

    public TavernInfo tavernInfo;

    public ArrayList selectList { get; set; }

    public ArrayList composeInfoList { get; set; }

    /// <summary>
    /// Keyed by the strings "1_1" to "4_3" and filled by initMapList.
    /// </summary>
    public Hashtable MapList;

	public void init()
	{
        this.changeList = new ArrayList();
		foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.item)
		{
            MergyItem mergyItem = base.json2info<MergyData.MergyItem>((JsonData)dictionaryEntry.Value);
            mergyItem.item_info.initItem();
            this.changeList.Add(mergyItem);
		}
	}

	public void initTavernInfo(JsonData msg)
	{
        this.tavernInfo = base.json2info<MergyData.TavernInfo>(msg);
	}

	public void initComposeList(JsonData msg)
	{
        this.composeInfoList = new ArrayList();
        for (int i = 0; i < msg.Count; i++)
		{
            // Stores each array element as its string form.
            this.composeInfoList.Add(msg[i].ToString());
		}
	}

	public void initMapList(JsonData msg)
	{
        this.MapList = new Hashtable();
		// Reads twelve keys of the form row_column, for rows 1 to 4 and columns 1 to 3, for
		// example "2_3"; each of them must be present in msg.
		for (int i = 1; i <= 4; i++)
		{
			for (int j = 1; j <= 3; j++)
			{
				string key = i.ToString() + "_" + j.ToString();
				Map map = base.json2info<Map>(msg[key]);
                this.MapList.Add(key, map);
			}
		}
	}

	public class TavernInfo
	{
        public TavernInfo()
        {
        }

        public int flush_hero_num { get; set; }

        public int buy_num { get; set; }

        public int room_max { get; set; }

        public JsonData players { get; set; }

        public JsonData negotiate { get; set; }

        public ArrayList playersList;

        public Hashtable negotiateList;

        /// <summary>
        /// Player entries are keyed by uid text, so the key becomes each THeroInfo's uid. Negotiate
        /// entries keep their own id as uid and are stored under their key parsed to int.
        /// Conversion goes through BaseData.Data.mergy's json2info, since TavernInfo does not
        /// derive from BaseData.
        /// </summary>
        public void init()
        {
            this.playersList = new ArrayList();
            this.negotiateList = new Hashtable();
            foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.players)
            {
                string playerKey = dictionaryEntry.Key.ToString();
                THeroInfo player = BaseData.Data.mergy.json2info<THeroInfo>((JsonData)dictionaryEntry.Value);
                player.uid = Convert.ToInt32(playerKey);
                this.playersList.Add(player);
            }
            foreach (DictionaryEntry dictionaryEntry2 in (IDictionary)this.negotiate)
            {
                string negotiateKey = dictionaryEntry2.Key.ToString();
                THeroInfo negotiateHero = BaseData.Data.mergy.json2info<THeroInfo>((JsonData)dictionaryEntry2.Value);
                negotiateHero.uid = negotiateHero.id;
                this.negotiateList.Add(Convert.ToInt32(negotiateKey), negotiateHero);
            }
        }
    }

	public class THeroInfo
	{
        public THeroInfo()
        {
        }

        public int id { get; set; }

        public int uid { get; set; }

        public int price { get; set; }

        public int status { get; set; }

        public int expire { get; set; }

        public int per { get; set; }
    }

	public class MergyItem
	{
        public MergyItem()
        {
        }

        public string sysid { get; set; }

        public ItemInfo item_info { get; set; }

        public int status { get; set; }

        public int price { get; set; }

        public int cpi { get; set; }
    }

	/// <summary>
	/// A key and value pair, stored once for each row_column slot in MapList.
	/// </summary>
	public class Map
	{
        public Map()
        {
        }

        public int key { get; set; }

        public int value { get; set; }
    }
}
