/*
 * Loads one maze state: its chapter config from Cache by id, the grid events, the map of done
 * entries and the event configs. init must run after the JSON fields are set, since it reads
 * events, donelist and event_cfgs. Each call rebuilds all three collections.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MazeData : BaseData
{
    public fb_chapter nowInfo;
    public ArrayList eventsList;
    /// <summary>
    /// Maps each donelist key string to its value as text.
    /// </summary>
    public Hashtable doneList;
    public ArrayList eventCfgList;

    public MazeData()
    {
    }

    public int type { get; set; }

    public int id { get; set; }

    public int row { get; set; }

    public int col { get; set; }

    public int done { get; set; }

    public int show { get; set; }

    public int expire { get; set; }

    public int npc_max { get; set; }

    public int npc_num { get; set; }

    public int box_max { get; set; }

    public int box_num { get; set; }

    public int search_num_1 { get; set; }

    public int search_num_2 { get; set; }

    public int search_num_3 { get; set; }

    public JsonData[] event_cfgs { get; set; }

    public string list { get; set; }

    public JsonData[] events { get; set; }

    public JsonData donelist { get; set; }

    public int kind { get; set; }

    public int crit { get; set; }

	public void init()
	{
        // The Hashtable lookup yields null for an id missing from the cache, which leaves nowInfo
        // null.
        this.nowInfo = (fb_chapter)Cache.FbChapterList[this.id];
        this.doneList = new Hashtable();
        this.eventsList = new ArrayList();
        for (int i = 0; i < this.events.Length; i++)
		{
			GridEvent gridEvent = base.json2info<GridEvent>(this.events[i]);
            this.eventsList.Add(gridEvent);
		}
        // donelist is read as a JSON object, so its keys are strings, and a repeated key would
        // make Add throw.
        foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.donelist)
		{
            var doneCol = (string)dictionaryEntry.Key;
            var doneevent = dictionaryEntry.Value.ToString();
            this.doneList.Add(doneCol, doneevent);
		}

		this.eventCfgList = new ArrayList();
		for (int j = 0; j < this.event_cfgs.Length; j++)
		{
			fb_event eventCfg = base.json2info<fb_event>(this.event_cfgs[j]);
			this.eventCfgList.Add(eventCfg);
		}
	}

	/// <summary>
	/// The position of one event on the grid, given by row and col, together with its event id.
	/// </summary>
	public class GridEvent
	{
        public GridEvent()
        {
        }

        public int row { get; set; }

        public int col { get; set; }

        public int id { get; set; }
    }
}
