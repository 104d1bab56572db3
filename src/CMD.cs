/*
 * Defines command names as constants whose values equal their own names. Each one is the "cmd"
 * field GameSocket writes into a request frame and the key it uses to find the callbacks for a
 * reply. BaseMonoBehaviour.CMD derives from this class, so UI scripts can write CMD.Role_create
 * directly.
 */
namespace Protocol
{
	/// <summary>
	/// 与服务器通信的命令名
	/// </summary>
	public class CMD
	{
		public const string Role_version = "Role_version";
		public const string Role_logins = "Role_logins";
		public const string Role_getUid = "Role_getUid";
		public const string Role_create = "Role_create";
		public const string Notice_getinfo = "Notice_getinfo";
		public const string Mall_getinfo = "Mall_getinfo";
		public const string Mall_buy = "Mall_buy";
		public const string ActNeko_getinfo = "ActNeko_getinfo";
		public const string ActNeko_knock = "ActNeko_knock";
		public const string ActGift_getinfo = "ActGift_getinfo";
		public const string ActGift_fetch = "ActGift_fetch";
		public const string ActShare_getinfo2 = "ActShare_getinfo2";
		public const string ActShare_reward = "ActShare_reward";
		public const string ActShare_reward2 = "ActShare_reward2";
		public const string RoleHero_sell = "RoleHero_sell";
		public const string RoleTeam_sethero = "RoleTeam_sethero";
		public const string RoleWake_start = "RoleWake_start";
		public const string Roleupgrade_start = "Roleupgrade_start";
		public const string Maze_run = "Maze_run";
		public const string WorldWar_getFInfo = "WorldWar_getFInfo";
	}
}
