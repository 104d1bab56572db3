/*
 * Base for the game's data classes: a shared GameData created on first access, JSON conversion
 * through LitJson, and per-key change callbacks. initData maps a whole message onto a fresh object
 * of the runtime type. It then copies over only the properties named by the message's keys, firing
 * change once for each. bind adds callbacks per key and can call one at once with the current
 * value.
 */
using System;
using System.Collections;
using System.Reflection;
using LitJson;

/// <summary>
/// 数据类的基类：把服务器的json转成对象，并在属性变化时通知绑定者
/// </summary>
public class BaseData
{
	private static GameData data;
	private Hashtable handlers;

	public static GameData Data {
		get {
			if (data == null) {
				data = new GameData();
			}
			return data;
		}
	}

	public static CacheData Cache {
		get { return CacheData.Instance; }
	}

	public bool Init { get; set; }

	/// <summary>
	/// 只写入json里出现的属性，每个写入的属性都通知一次
	/// </summary>
	public virtual void initData(JsonData msg)
	{
		// Keys without a matching public property that can be both read and written are skipped.
		// Public fields are therefore never set here.
		object info = JsonMapper.ToObject(msg.ToJson(), GetType());
		foreach (string key in ((IDictionary)msg).Keys) {
			PropertyInfo prop = GetType().GetProperty(key);
			if (prop != null && prop.CanRead && prop.CanWrite) {
				object value = prop.GetValue(info, null);
				prop.SetValue(this, value, null);
				change(key, value);
			}
		}
		Init = true;
	}

	public T json2info<T>(JsonData json)
	{
		if (json == null) {
			return default(T);
		}
		return JsonMapper.ToObject<T>(json.ToJson());
	}

	public void bind(string key, Action<object> callback, bool callNow)
	{
		if (handlers == null) {
			handlers = new Hashtable();
		}
		if (handlers[key] == null) {
			handlers[key] = new ArrayList();
		}
		((ArrayList)handlers[key]).Add(callback);
		if (callNow) {
			PropertyInfo prop = GetType().GetProperty(key);
			// When no property has that name, the immediate call passes null.
			callback(prop == null ? null : prop.GetValue(this, null));
		}
	}

	public void unbind(string key, Action<object> callback)
	{
		if (handlers != null && handlers[key] != null) {
			((ArrayList)handlers[key]).Remove(callback);
		}
	}

	protected void change(string key, object value)
	{
		if (handlers == null || handlers[key] == null) {
			return;
		}
		// Iterating a copy lets a callback bind or unbind during the notification without
		// disturbing the loop.
		foreach (Action<object> callback in new ArrayList((ArrayList)handlers[key])) {
			callback(value);
		}
	}
}
