using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class MallData : BaseData
{
    public Hashtable msgList;
    public MallData()
    {
    }

    public JsonData logs { get; set; }

	public void init()
	{
        this.msgList = new Hashtable();
        if (this.logs != null)
		{
            // The logs object maps item id to buy count, and both are parsed from their string
            // forms.
            foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.logs)
			{
                var itemId = Convert.ToInt32(dictionaryEntry.Key.ToString());
                var buyCount = Convert.ToInt32(dictionaryEntry.Value.ToString());
                this.msgList.Add(itemId, buyCount);
			}
		}
	}

	/// <summary>
	/// An item with no record counts as zero purchases.
	/// </summary>
	public int getBuyCount(int id)
	{
        if (this.msgList.Contains(id))
		{
            return (int)this.msgList[id];
		}
		return 0;
	}

	/// <summary>
	/// The count passed in replaces the stored one instead of being added to it, so callers pass
	/// the new total.
	/// </summary>
	public void addBuyCount(int id, int addCount)
	{
        if (this.msgList.Contains(id))
		{
            this.msgList[id] = addCount;
		}
		else
		{
            this.msgList.Add(id, addCount);
		}
	}
}
