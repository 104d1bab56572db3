/*
 * Holds activity data from server JSON. initInviteInfo and initActCat each replace their object
 * wholesale through json2info, which yields null for null JSON. shareData starts as an empty
 * object set in the constructor.
 */
using LitJson;

/// <summary>
/// 活动数据：邀请码、分享、招财猫
/// </summary>
public class ActivityData : BaseData
{
	public class ShareInfo
	{
		public int id { get; set; }
		public string desc_1 { get; set; }
		public string desc_2 { get; set; }
		public string res { get; set; }
	}

	public class InviteInfo
	{
		public string code { get; set; }
		public int count { get; set; }
	}

	public class ShareData
	{
		public string image { get; set; }
	}

	public class ActCat
	{
		public int level { get; set; }
		public int num { get; set; }
		public int exp { get; set; }
		public int crit { get; set; }
	}

	public InviteInfo inviteInfo;
	public ActCat actCat;
	public ShareData shareData { get; set; }

	public ActivityData()
	{
		shareData = new ShareData();
	}

	public void initInviteInfo(JsonData data)
	{
		inviteInfo = json2info<InviteInfo>(data);
	}

	public void initActCat(JsonData data)
	{
		actCat = json2info<ActCat>(data);
	}
}
