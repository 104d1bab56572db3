/*
 * Keeps arena data parsed from server JSON. init turns the list array into PlayerInfo members and,
 * unless fresh is set, turns reward into an ArenaReward. initRank, initLogs, initContributeList
 * and initShopList each replace their collection with typed records converted one by one from a
 * JSON array, keeping the array order. getCanReward reads rewardInfo, so an init call without
 * fresh must come first.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class ArenaData:BaseData
{
	/// <summary>
	/// PlayerInfo records built by init from list. They are left unchanged when list is null.
	/// </summary>
	public ArrayList membersList;
	public ArrayList logList;
	/// <summary>
	/// RankList records, replaced as a whole by each initRank call.
	/// </summary>
	public ArrayList rankList;
	public List<ContributeList> contributeList;
	public List<ShopList> shopList;
	/// <summary>
	/// Built from reward by init unless fresh is true. getCanReward reads it.
	/// </summary>
	public ArenaReward rewardInfo;

	public class PlayerInfo
	{
		public string uid{ get; set; }

		public string role_name{ get;set; }

		public int cpi{ get;set; }

		public string mod{ get; set; }

		public int rank{ get; set; }

		public int quality{ get; set; }

		public int npc{ get; set; }

		 public int icon_ex{ get;set; }
	}

	public class ArenaReward
	{
		public int id{ get; set; }

		public int rank{ get; set; }

		public int luckly{ get;set; }

		public int done{ get; set; }
	}

	public class ReplayList
	{
		public string uid { get; set;}
		public string role_name { get; set;}
		public string short_name { get; set;}
		public string mod { get; set;}
		public int league_id { get; set;}
		public int oldrank { get; set;}
		public int newrank { get; set;}
		public int win { get; set;}
		public int level { get; set;}
		public int quality { get; set;}
		public string time { get; set;}
		public string combatid { get; set;}
	}

	public class RankList
	{
		public string uid { get; set;}
		public string role_name { get; set;}
		public string mod { get; set;}
		public int level { get; set;}
		public int league_id { get; set;}
		public int quality { get; set;}
		public int cpi { get; set;}
		public int id { get; set;}
		public int rank { get; set;}
		public string short_name { get; set;}
		public int up { get; set;}
		public int icon_ex { get; set;}
	}

	public class ContributeList
	{
		public int id { get;set; }
		public string desc { get;set; }
		public string res { get; set; }
		public int state { get; set; }
		public int type { get;set; }
		public int value { get; set; }
	}

	public class ShopList
	{
		public int id { get; set; }
		public string req { get;set;}
		public string res { get;set; }
		public int num { get ;set;}
		public int max { get;set;}
	}

	public int id{ get; set; }
	public int rank{ get; set; }
	public int last_rank { get; set; }
	public JsonData[] list{ get; set; }
	public int luck{ get; set; }
	public int oldluck{ get; set; }
	public JsonData reward{ get; set; }
	public int fight_num{get;set;}
	public int box_num{get;set;}
	public int box_free{get;set;}
	public int refresh{get;set;}
	public int like{get;set;}
	public int glory { get;set;}

	/// <summary>
	/// With fresh set, only the member list is rebuilt and rewardInfo keeps its previous value.
	/// </summary>
	public void init(bool fresh = false) {
		if (list != null) {
			// A new list is made on each call, so earlier members are discarded rather than
			// merged.
			membersList = new ArrayList();
			foreach (JsonData jsonData in list) {
				PlayerInfo playerInfo = json2info<PlayerInfo>(jsonData);
				membersList.Add(playerInfo);
			}
		}

		if(fresh) 
			return;

		rewardInfo = json2info<ArenaReward>(reward);
	}

	public void initRank(JsonData msgs)
	{
		// Each call discards the earlier ranking and adds one RankList per element of msgs, in
		// server order.
		rankList = new ArrayList();
		for (int i = 0; i < msgs.Count; i++) {
			RankList msgItemInfo = json2info<RankList>(msgs[i]);
			rankList.Add(msgItemInfo);
		}
	}

	public void initLogs(JsonData msgs)
	{
		// Each call discards the earlier log list and keeps the order of msgs.
		logList = new ArrayList();
		for (int i = 0; i < msgs.Count; i++) {
			ReplayList msgItemInfo = json2info<ReplayList>(msgs[i]);
			logList.Add(msgItemInfo);
		}
	}

	public bool getCanReward(){
		// True only for a positive rank whose reward is not yet marked done. For rank 5 with done
		// 0 the result is true; for rank 0 it is false whatever done holds.
		return rewardInfo.rank > 0 && rewardInfo.done == 0;
	}

	public void initContributeList(JsonData msg){
		// Replaced on every call. One ContributeList is added per array element.
		contributeList = new List<ContributeList>();
		for (int i = 0; i < msg.Count; i++) {
			ContributeList c = json2info<ContributeList>(msg[i]);		
		
			contributeList.Add(c);
		}	
	}

	public void initShopList(JsonData msg){
		// Replaced on every call. One ShopList is added per array element, in array order.
		shopList = new List<ShopList>();
		for (int i = 0; i < msg.Count; i++) {
			ShopList shop = json2info<ShopList>(msg[i]);		
			
			shopList.Add(shop);
		}	
	}
}
