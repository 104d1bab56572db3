/*
 * Keeps two message board lists, new and hot, each rebuilt from a JSON array into Msg records by
 * its own init method. Both lists use the same Msg shape but are filled independently.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class BBSData:BaseData
{
	public ArrayList newList;
	public ArrayList hotList;

	public class Msg
	{
		public int best {get;set;}
		public int id { get; set;}
		public string msg { get; set; }
		public string uid { get; set;}
		public string role_name { get; set;}
		public int league_id { get; set;}
		public int league_pos { get; set;}
		public int like { get; set;}
		public string mod { get; set;}
		public int quality { get; set;}
	}

	public JsonData[] list{ get; set; }

	public int can{ get; set; }

	public void initNewList (JsonData msgs)
	{
		// A fresh list on every call, keeping the order of msgs.
		newList = new ArrayList ();
		for (int i = 0; i < msgs.Count; i++) {
			Msg msgItemInfo = json2info<Msg> (msgs [i]);
			newList.Add (msgItemInfo);
		}
	}

	public void initHotList (JsonData msgs)
	{
		// Replaced independently of newList, so the same message can sit in both lists as separate
		// objects.
		hotList = new ArrayList ();
		for (int i = 0; i < msgs.Count; i++) {
			Msg msgItemInfo = json2info<Msg> (msgs [i]);
			hotList.Add (msgItemInfo);
		}
	}
}
