/*
 * Keeps the world war ranking rows, rebuilt from the list array of a JSON reply.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 世界战赛季排行
/// </summary>
public class WorldWarData : BaseData
{
	public class FInfoActionInfo
	{
		public int rank { get; set; }
		public string name { get; set; }
		public int score { get; set; }
	}

	public List<FInfoActionInfo> fInfoactionList = new List<FInfoActionInfo>();

	public void initFInfoActionList(JsonData data)
	{
		// Replaces the list rather than clearing it, so repeated replies never add rows twice.
		fInfoactionList = new List<FInfoActionInfo>();
		for (int i = 0; i < data["list"].Count; i++) {
			fInfoactionList.Add(json2info<FInfoActionInfo>(data["list"][i]));
		}
	}
}
