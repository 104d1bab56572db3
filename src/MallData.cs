/*
 * Tracks how many times each mall item has been bought, keyed by int item id and parsed from the
 * logs JSON object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class MallData : BaseData
{
    public Hashtable buyCountList;
    public MallData()
    {
    }

    public JsonData logs { get; set; }

	public void init()
	{
        this.buyCountList = new Hashtable();
        // Null logs leave the table empty. Keys and values are parsed from text, and a non-numeric
        // one makes Convert.ToInt32 throw.
        if (this.logs != null)
		{
            foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.logs)
			{
                var itemId = Convert.ToInt32(dictionaryEntry.Key.ToString());
                var buyCount = Convert.ToInt32(dictionaryEntry.Value.ToString());
                this.buyCountList.Add(itemId, buyCount);
			}
		}
	}

	public int getBuyCount(int id)
	{
        if (this.buyCountList.Contains(id))
		{
            return (int)this.buyCountList[id];
		}
		return 0;
	}

	/// <summary>
	/// Stores addCount as the item's count, overwriting any existing value or adding a new entry.
	/// </summary>
	public void addBuyCount(int id, int addCount)
	{
        if (this.buyCountList.Contains(id))
		{
            this.buyCountList[id] = addCount;
		}
		else
		{
            this.buyCountList.Add(id, addCount);
		}
	}
}
