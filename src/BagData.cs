/*
 * Maintains the player's inventory from a JSON object of items. Items with flag 0 go into itemList
 * by id and into listList grouped by their cached base type; items with any other flag go only
 * into flagList. initData rebuilds all three tables from list, addItem inserts or replaces one
 * item, and delItem removes an unflagged one. The query methods scan itemList, or both tables for
 * getAllEquipByType, to filter or sum items.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class BagData:BaseData
{
	public Hashtable itemList;
	public Hashtable flagList;
	/// <summary>
	/// Maps a base type to an ArrayList of unflagged items. getItemByType returns these lists
	/// themselves, so callers share them.
	/// </summary>
	public Hashtable listList;

	public int max{ get; set; }
	public int foodTip {get;set;}
	public int pieceTip{ get; set; }
	public JsonData list{ get; set;}

	public override void initData (JsonData msg)
	{
		// initItems reads list, so the base setup runs first.
		base.initData (msg);
		initItems ();
	}

	public void initItems ()
	{
		// Existing tables are cleared rather than replaced, so references held elsewhere see the
		// new contents.
		if (listList != null) {
			listList.Clear ();
		} else {
			listList = new Hashtable ();
		}
		if (itemList == null) {
			itemList = new Hashtable ();
			flagList = new Hashtable ();
		} else {
			itemList.Clear ();
			flagList.Clear ();
		}
		if (list != null) {
			IDictionary ie = list;
			foreach (DictionaryEntry jsonData in ie) {
				// initItem looks up baseInfo by sysid. The type grouping below reads baseInfo.type
				// from it.
				ItemInfo itemInfo = json2info<ItemInfo> (jsonData.Value as JsonData);
					if (itemInfo.flag == 0) {
						itemInfo.initItem ();
						// Hashtable.Add throws on a repeated key, so each id may appear only once
						// in list.
						itemList.Add (itemInfo.id, itemInfo);
						ArrayList itemTypeList;
						if (listList.ContainsKey (itemInfo.baseInfo.type)) {
							itemTypeList = (ArrayList)listList [itemInfo.baseInfo.type];
						} else {
							itemTypeList = new ArrayList ();
							listList [itemInfo.baseInfo.type] = itemTypeList;
						}
						itemTypeList.Add (itemInfo);
					} else {
						itemInfo.initItem ();
						flagList.Add (itemInfo.id, itemInfo);
					}
			}
		}
	}

	public ItemInfo addItem (JsonData info)
	{
		ItemInfo itemInfo = json2info<ItemInfo> (info);
		itemInfo.initItem ();
		ArrayList itemTypeList;
		// Like initItems, only an unflagged item goes into its type group; an earlier copy leaves it.
		if (listList.ContainsKey (itemInfo.baseInfo.type)) {
			itemTypeList = (ArrayList)listList [itemInfo.baseInfo.type];
		} else {
			itemTypeList = new ArrayList ();
			listList [itemInfo.baseInfo.type] = itemTypeList;
		}
		for (int i = 0; i < itemTypeList.Count; i++) {
			ItemInfo typeItem = (ItemInfo)itemTypeList [i];
			if (typeItem.id == itemInfo.id) {
				itemTypeList.Remove (typeItem);
				break;
			}
		}
		
		if (itemInfo.flag == 0) {
			itemTypeList.Add (itemInfo);
		}
				
		// Both tables are cleared of the id first, so an item can move between itemList and
		// flagList when its flag changes. For example, an id held in itemList that comes back with
		// flag 1 ends up only in flagList.
		if (itemList.ContainsKey (itemInfo.id)) {
			itemList.Remove (itemInfo.id);
		}
		if (flagList.ContainsKey (itemInfo.id)) {
			flagList.Remove (itemInfo.id);
		}
		if (itemInfo.flag == 0) {
			itemList.Add (itemInfo.id, itemInfo);
		} else {
			flagList.Add (itemInfo.id, itemInfo);
		}
		return itemInfo;
	}

	public void delItem (int itemId)
	{
		// Only itemList is searched, so this expects an unflagged id. The type list is found
		// through the removed item's baseInfo.type.
		ItemInfo itemInfo = (ItemInfo)itemList [itemId];
		itemList.Remove (itemId);
		ArrayList itemTypeArr = (ArrayList)listList [itemInfo.baseInfo.type];
		for (int i = 0; i < itemTypeArr.Count; i++) {
			ItemInfo typeItem = (ItemInfo)itemTypeArr [i];
			if (typeItem.id == itemInfo.id) {
				itemTypeArr.Remove (typeItem);
				break;
			}
		}
	}

	public ArrayList getItemByType (int type)
	{
		// A type that has a group returns that group's list. Otherwise the method filters
		// itemList, where TypeNotEquip (99) selects every item whose type is not TypeEquip.
		if (listList.ContainsKey (type)) {
			return (ArrayList)listList [type];
		}
		ArrayList arrayList = new ArrayList ();
		foreach (DictionaryEntry t in itemList) {
			ItemInfo itemInfo = (ItemInfo)t.Value;
			if (ItemInfo.TypeNotEquip == type) {
				if (itemInfo.baseInfo.type != ItemInfo.TypeEquip) {
					arrayList.Add (itemInfo);
				}
			} else if (itemInfo.baseInfo.type == type) {
				arrayList.Add (itemInfo);
			}
		}
		return arrayList;
	}

	public ArrayList getUseItems ()
	{
		ArrayList arrayList = new ArrayList ();
		foreach (DictionaryEntry t in itemList) {
			ItemInfo itemInfo = (ItemInfo)t.Value;
			if (itemInfo.baseInfo.can_use == 1) {
				arrayList.Add (itemInfo);
			}
		}
		return arrayList;
	}

	public ArrayList getEquipByType (string equipType)
	{
		ArrayList arrayList = new ArrayList ();
		foreach (DictionaryEntry t in itemList) {
			ItemInfo itemInfo = (ItemInfo)t.Value;
			// An empty equipType matches every item that has any equip_type.
			if (equipType != string.Empty) {
				if (itemInfo.baseInfo.equip_type == equipType) {
					arrayList.Add (itemInfo);
				}
			} else if (!string.IsNullOrEmpty (itemInfo.baseInfo.equip_type)) {
				arrayList.Add (itemInfo);
			}
		}
		return arrayList;
	}

	public ArrayList getItemBySysId (string sysid)
	{
		ArrayList arrayList = new ArrayList ();
		foreach (DictionaryEntry t in itemList) {
			ItemInfo itemInfo = (ItemInfo)t.Value;
			// Uses an ordinal substring match, so "10" also matches "1001". An empty sysid returns
			// an empty list.
			if (sysid != string.Empty && itemInfo.sysid.IndexOf (sysid, StringComparison.Ordinal) != -1) {
				arrayList.Add (itemInfo);
			}
		}
		return arrayList;
	}

	public long getItemCount (string sysid)
	{
		if (itemList != null) {

			// The temporary item is built only to learn the type of sysid. The sum then runs over
			// that type's items alone.
			ItemInfo tempInfo = ItemInfo.createItemInfoByBaseId (sysid);
			ArrayList arrayList = getItemByType (tempInfo.baseInfo.type);
			long count = 0;
			foreach (ItemInfo item in arrayList) {
				if (item.sysid == sysid) {
					count += item.num;
				}
			}
			return count;
		}
		return 0;
	}

	public long getItemCount (string[] sysid)
	{
		if (itemList != null) {
			ICollection ic = itemList.Values;
			long count = 0;
			foreach (ItemInfo item in ic) {
				// The break stops one item from being counted twice when the array repeats a
				// value.
				for(int i=0;i<sysid.Length;i++)
				{
					if (item.sysid == sysid[i]) {
						count += item.num;
						break;
					}
				}
			}
			return count;
		}
		return 0;
	}

	public bool getItemHas (string sysid, long count = 1)
	{
		if (itemList != null) {
			ICollection ic = itemList.Values;
			foreach (ItemInfo item in ic) {
				// True only if a single stack holds at least count. Stacks of the same sysid are
				// not added together, so two stacks of 3 give false for count 5.
				if (item.sysid == sysid && item.num >= count) {
					return true;
				}
			}
			return false;
		}
		return false;
	}

	public ItemInfo getFlagItem (int id)
	{
		if (flagList == null) {
			return null;
		}
		return (ItemInfo)flagList [id];
	}

	public ArrayList getAllEquipByType (string equipType)
	{
		ArrayList arrList1 = getEquipListByType (equipType, itemList);
		ArrayList arrList2 = getEquipListByType (equipType, flagList);
		// Flagged items come first in the result, followed by unflagged ones.
		arrList2.AddRange (arrList1);
		return arrList2;
	}

	private ArrayList getEquipListByType (string equipType, Hashtable hp)
	{
		ArrayList arrayList = new ArrayList ();
		foreach (DictionaryEntry t in hp) {
			ItemInfo itemInfo = (ItemInfo)t.Value;
			if (equipType != string.Empty) {
				if (itemInfo.baseInfo.equip_type == equipType) {
					arrayList.Add (itemInfo);
				}
			} else if (!string.IsNullOrEmpty (itemInfo.baseInfo.equip_type)) {
				arrayList.Add (itemInfo);
			}
		}
		return arrayList;
	}

	/// <summary>
	/// Checks recursively whether itemStr can be merged count times. Each material that is short by
	/// n must itself be mergeable 3·n times; otherwise the owned amount is enough. For a recipe
	/// needing 2 of A, with count 1 and 1 A owned, A must be mergeable 3 times. Returns false when
	/// itemStr has no merge entry. Each material is checked on its own, without setting aside what
	/// earlier materials used.
	/// </summary>
	public bool getItemMergy (string itemStr, long count = 1)
	{
		CacheWrap<hero_awake_merge> cache_merge_list = Cache.HeroAwakeMergeList;

		hero_awake_merge merge_info = (hero_awake_merge)cache_merge_list [itemStr];
		if (merge_info != null) {
			var merge_material_req = ResInfo.str2itemList (merge_info.material_req);
			int count1 = merge_material_req.Count;
			int right_count = 0;
			for (int i = 0; i < count1; i++) {
				long mergeCount = getItemCount (merge_material_req [i].sysid);
				if (merge_material_req [i].num * count > mergeCount) {
					if (this.getItemMergy (merge_material_req [i].sysid, (merge_material_req [i].num * count - mergeCount) * 3)) {
						right_count++;
					} else {
						return false;
					}
				} else {
					right_count++;
				}
			}
			if (right_count == count1) {
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// Returns 1 when the total count of the hero exp items listed in the hero_exp_piece_list
	/// setting, read through Data.bag, exceeds the food_alert_num setting. Otherwise it returns 0.
	/// </summary>
	public int showFoodTip() {
		setting_info cache_food = (setting_info) Cache.SettingInfo["hero_exp_piece_list"];
		setting_info cache_pice_tip = (setting_info) Cache.SettingInfo["food_alert_num"];
		string[] hero_exp_list = StringUtil.Split (cache_food.value, ",");
		long food_heroExp_Num = Data.bag.getItemCount (hero_exp_list);
		int tip = Convert.ToInt32(cache_pice_tip.value);
		if (food_heroExp_Num > tip)
		return 1;
		return 0;
	}
}
