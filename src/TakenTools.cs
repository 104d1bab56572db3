/// <summary>
/// Signs a value: lowercase, append fixed suffix, MD5, first four hex digits.
/// </summary>
public class TakenTools
{
	public static string getSign (string value)
	{

		value = value.ToLower ();
		string key = value + "YOUR_SIGN_SECRET";
		key = LoginMsg.GetMD5 (key);

		key = key.Substring (0, 4);

		return key;
	}
	
}
