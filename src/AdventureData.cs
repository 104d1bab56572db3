/*
 * Holds the player's current adventure state, built from JSON. changeCurrent turns the raw current
 * data into a Current record, builds that record's crossEvent table, copies its id, and looks up
 * the matching main entry in CacheData by that id. getCrossCount reads the crossEvent table, so
 * init or changeCurrent has to run before it gives more than its base value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class AdventureData : BaseData
{

	public Current currentInfo;
	public main nowMain;
	private Hashtable areaList;

	public class Current
	{
		public int id{ get; set; }
		public int map{ get; set; }
		public int first{ get;set; }
		public int startTime{ get; set; }
		public JsonData events{ get; set; }
		public int point{ get; set; }
		public int boxPoint{ get; set; }
		public int boxTime{ get; set; }
		public int num{ get; set; }
		public int openid{ get; set;}
		public Hashtable crossEvent{ get;set;}
		/// <summary>
		/// Rebuilds crossEvent each time it is called, so any earlier marks are dropped.
		/// </summary>
		public void initEvent ()
		{
			// Slots "1" to "3" start at 0, so getCrossCount can cast each of them even when events
			// is null or empty.
			crossEvent = new Hashtable ();
			for (int i = 1; i <= 3; i++) {
				crossEvent [i + string.Empty] = 0;
			}
			if (events != null) {
				IDictionary ie = events;
				foreach (DictionaryEntry m in ie) {
					// Each key present in events is marked 1. Keys outside "1" to "3" are stored
					// too, but getCrossCount never reads them.
					crossEvent [m.Key] = 1;
				}
			}

		}
	}

	public int id{get;set;}
	public int openid{ get; set;}
	public JsonData current{ get;set;}

	public void init ()
	{
		// Re-parses the JSON already held in current.
		changeCurrent (current);
	}

	public void changeCurrent (JsonData jsonData)
	{
		current = jsonData;
		currentInfo = json2info<Current> (current);
		currentInfo.initEvent ();
		id = currentInfo.id;
		nowMain = (main)CacheData.Instance.mainList [id];
	}

	public int getCrossCount ()
	{
		// Starts at 1 and adds one for each nonzero slot, so the result is 1 to 4. With events
		// holding keys "1" and "3", the result is 3.
		int count = 1;
		if (currentInfo == null) {
			return count;
		}
		if ((int)currentInfo.crossEvent ["1"] != 0) {
			count++;
		}
		if ((int)currentInfo.crossEvent ["2"] != 0) {
			count++;
		}
		if ((int)currentInfo.crossEvent ["3"] != 0) {
			count++;
		}
		return count;
	}

	public ArrayList getMapList (int areaId)
	{
		return null;
	}

	public main getAreaInfo (int areaId)
	{
		if (areaList == null) {
			areaList = new Hashtable ();
		} 
		return (main)areaList [areaId];
	}
}
