/*
 * Turns the keys of the list JSON object into a set of opened item ids, where each key maps to
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MagicData : BaseData
{
    public Hashtable openList;

    public MagicData()
    {
    }

    public JsonData list { get; set; }

    public int id { get; set; }

    public int oldcpi { get; set; }

    public int newcpi { get; set; }

	public void init()
	{
        id++;
        this.openList = new Hashtable();
        foreach (DictionaryEntry dictionaryEntry in (IDictionary)list)
        {
            openList.Add(dictionaryEntry.Key.ToString(), dictionaryEntry.Key.ToString());
        }
	}

	/// <summary>
	/// Returns the id itself when it is open, and an empty string otherwise.
	/// </summary>
	public string getHas(string itemId)
	{
        if (openList.Contains(itemId))
        {
            return (string)openList[itemId];
        }
        return string.Empty;
	}
}
