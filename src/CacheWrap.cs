/*
 * Keeps one configuration table as a Hashtable whose keys are always turned into strings, so 5 and
 * "5" reach the same row. load fills the table from the members of a JSON object and overwrites
 * rows that already exist.
 */
using System.Collections;
using LitJson;

/// <summary>
/// 一张配置表：按行的key索引，int和string的key通用，找不到时为null
/// </summary>
public class CacheWrap<T> : Hashtable
{
	public override object this[object key] {
		get { return base[key.ToString()]; }
		set { base[key.ToString()] = value; }
	}

	public void load(string json)
	{
		foreach (DictionaryEntry row in (IDictionary)JsonMapper.ToObject(json)) {
			this[row.Key] = JsonMapper.ToObject<T>(((JsonData)row.Value).ToJson());
		}
	}
}
