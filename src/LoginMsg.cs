/*
 * Carries the account data for a login and derives a daily token when no access token has been
 * set.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 登三大账号
/// </summary>
public class LoginMsg
{
	//用户名
	public string userName = string.Empty;
	//渠道名
	public string channel = string.Empty;
	public string channelEx = string.Empty;
	//渠道用户id
	public string channelUid = string.Empty;
	private string accessToken;
	public string token {
		get {
			// An assigned access token wins. Otherwise the token is the MD5 of userName, year,
			// two-digit month, unpadded day and a fixed suffix, so month 3 gives "03" while day 5
			// stays "5", and the value changes with the local date.
			if (!string.IsNullOrEmpty (accessToken)) {
				return accessToken;
			}
			string monthStr = DateTime.Now.Month >= 10 ? DateTime.Now.Month.ToString () : "0" + DateTime.Now.Month;
			string data = userName + DateTime.Now.Year + monthStr + DateTime.Now.Day + "YOUR_SIGN_SECRET";
			data = GetMD5 (data);
			return data;
		}

		set { this.accessToken = value; }
	}

	public long client {
		get {
			return GlobalTools.ClientTime;
		}
	}
	public string package {
		get {
			return UnityEngine.Application.bundleIdentifier;
		}
	}
	//当前产品id
	public string productId = string.Empty;
	/// <summary>
	/// Returns 32 lowercase hex digits; each byte is padded to two, so 0x0A becomes "0a".
	/// </summary>
	public static string GetMD5 (string str)
	{
		var md5 = new MD5CryptoServiceProvider ();
		byte[] source = Encoding.UTF8.GetBytes (str);
		var result = md5.ComputeHash (source);
		md5.Clear ();
		var buider = result.Aggregate (string.Empty, (current, t) => current + t.ToString ("X").PadLeft (2, '0'));
		return buider.ToLower ();

	}
}
