// Stand-in for ShareSDK (cn.sharesdk.unity3d): sharing answered by the host, plus MiniJSON.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EngineHost;
using LitJson;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType { WeChat = 22, WeChatMoments = 23 }
	public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }
	public enum ContentType { Auto = 0, Text = 1, Image = 2 }

	public class ShareContent
	{
		internal string text, image, title;
		internal int type;
		public void SetText(string text) => this.text = text;
		public void SetImageUrl(string imageUrl) => image = imageUrl;
		public void SetTitle(string title) => this.title = title;
		public void SetShareType(int shareType) => type = shareType;
	}

	public class WeChat { public string app_id, app_secret; }
	public class WeChatMoments { public string app_id, app_secret; }
	public class DevInfoSet { public WeChat wechat = new WeChat(); public WeChatMoments wechatMoments = new WeChatMoments(); }

	public class ShareSDK : UnityEngine.MonoBehaviour
	{
		public DevInfoSet devInfo = new DevInfoSet();
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
		public EventHandler authHandler, shareHandler, showUserHandler, getFriendsHandler, followFriendHandler;
		readonly HashSet<PlatformType> ready = new HashSet<PlatformType>();
		int lastRequest;
		public void init()
		{
			ready.Clear();
			if (!string.IsNullOrEmpty(devInfo.wechat.app_id)) ready.Add(PlatformType.WeChat);
			if (!string.IsNullOrEmpty(devInfo.wechatMoments.app_id)) ready.Add(PlatformType.WeChatMoments);
		}
		/// <summary>
		/// The handler runs before this returns, with Share.Answer as the state of a share that is
		/// accepted, while ShareSDK hands the content to the platform's app and reports the result
		/// later.
		/// </summary>
		public int ShareContent(PlatformType platform, ShareContent content)
		{
			int id = ++lastRequest;
			var image = content.image;
			bool hasImage = !string.IsNullOrEmpty(image) && (image.StartsWith("http://") || image.StartsWith("https://") || File.Exists(image));
			bool shared = ready.Contains(platform) && hasImage;
			var state = shared ? Share.Answer : ResponseState.Fail;
			if (shared) Share.Shared.Add((platform, image, content.title));
			var data = state == ResponseState.Success ? new Hashtable { ["platform"] = platform }
				: new Hashtable { ["msg"] = shared ? "share " + state : hasImage ? "not initialised" : "no image", ["stack"] = "" };
			shareHandler?.Invoke(id, state, platform, data);
			return id;
		}
	}

	public class MiniJSON { public static string jsonEncode(object json) => JsonMapper.ToJson(json); }
}

namespace EngineHost
{
	using cn.sharesdk.unity3d;

	public static class Share
	{
		static Share() => Engine.OnReset += () => { Answer = ResponseState.Success; Shared.Clear(); };
		public static ResponseState Answer { get; set; } = ResponseState.Success;
		public static List<(PlatformType platform, string image, string title)> Shared { get; } = new List<(PlatformType, string, string)>();
	}
}
