/*
 * Popup that shows a share day count and the share reward amount, and shares a generated image to
 * WeChat Moments through ShareSDK. Awake finds the child widgets, picks WeChat credentials by the
 * app's bundle identifier and initialises the SDK with its result handlers. Each time the popup is
 * enabled it asks the server for share info, and onInfoBack fills the labels. Pressing OK
 * generates the image in a coroutine and then shares it, and a successful share sends the reward
 * request.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using System.Collections.Generic;
using LitJson;

public class ShareTipPanel : BaseMonoBehaviour {
    GameObject okBtn;
    UILabel numTxt,dayTxt;
    UILabel defaultTxt;
    GameObject closeBtn;
    public GameUISharePopUp share;
    void Awake() {
        InitPanel();
        // The ShareSDK component must be on this same GameObject.
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        keyDic = new Dictionary<string, LuckySharePanel.KeyInfo>();
        keyDic.Add("com.braleza.yzdzz.hl", new LuckySharePanel.KeyInfo() { key = "YOUR_WECHAT_APP_ID_1", sec = "YOUR_WECHAT_APP_SECRET_1" });
        keyDic.Add("com.velrevia.dazuozhan", new LuckySharePanel.KeyInfo() { key = "YOUR_WECHAT_APP_ID_2", sec = "YOUR_WECHAT_APP_SECRET_2" });
        keyDic.Add("com.braleza.huluwa", new LuckySharePanel.KeyInfo() { key = "YOUR_WECHAT_APP_ID_3", sec = "YOUR_WECHAT_APP_SECRET_3" });
        print(Application.bundleIdentifier);
        // Indexing the dictionary throws KeyNotFoundException when the running bundle identifier
        // has no entry, so each identifier the app runs under needs one.
        LuckySharePanel.KeyInfo cInfo = keyDic[Application.bundleIdentifier];
        // WeChat and WeChat Moments are given the same credentials.
        ssdk.devInfo.wechat.app_id = cInfo.key;
        ssdk.devInfo.wechat.app_secret = cInfo.sec;
        ssdk.devInfo.wechatMoments.app_id = cInfo.key;
        ssdk.devInfo.wechatMoments.app_secret = cInfo.sec;
        // Loaded once here because onInfoBack reads the reward amount from it on every reply.
        act_share_res = (setting_info)Cache.SettingInfo["act_share_res"];
	    // Handlers are assigned after init; SDK results arrive through these five callbacks.
	    ssdk.init();
	    ssdk.authHandler = OnAuthResultHandler;
		ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
	    ssdk.getFriendsHandler = OnGetFriendsResultHandler;
	    ssdk.followFriendHandler = OnFollowFriendResultHandler;
    }
    private void InitPanel()
    {
        okBtn = this.transform.FindChild("okBtn").gameObject;
        numTxt = this.transform.FindChild("numTxt").GetComponent<UILabel>();
        dayTxt = this.transform.FindChild("dayTxt").GetComponent<UILabel>();
        closeBtn = this.transform.FindChild("closeBtn").gameObject;
        defaultTxt = this.transform.FindChild("Label1").GetComponent<UILabel>();
        defaultTxt.text = Manager.Language.GetString("ShareTipPanel.defaultTxt", string.Empty);
        UIEventListener.Get(okBtn).onClick = onMouseClick;
        UIEventListener.Get(closeBtn).onClick = onMouseClick;
    }
    void onMouseClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if(go == okBtn)
        {
            // sharePic runs once the coroutine has saved the image.
            StartCoroutine(shareImage());

        }
        else if(go == closeBtn)
        {
            this.gameObject.SetActive(false);
        }
    }
    private IEnumerator shareImage()
    {
        yield return share.GenerateShareImage();
        sharePic();
    }
    private void sharePic()
    {       
        ShareContent content = new ShareContent();
        content.SetText("text");
        // The image is read from the fixed path Share/1.jpg under persistentDataPath.
        content.SetImageUrl(Application.persistentDataPath + "/Share/1.jpg");
        content.SetTitle("Wonderful");
        content.SetShareType(2);
        // Shares to WeChat Moments only; the outcome arrives in OnShareResultHandler.
        ssdk.ShareContent(PlatformType.WeChatMoments, content);
    }
    public void OnEnable()
    {
        // The callback is added before the request is sent so the reply is handled; OnDisable
        // removes it.
        Socket.addCallBack(CMD.ActShare_getinfo2, onInfoBack);
        Socket.Send(CMD.ActShare_getinfo2, null, null);
        // The share2 flag is cleared as soon as the popup opens.
        Data.role.share2 = 0;
    }
    public void OnDisable()
    {
        Socket.removeCallBack(CMD.ActShare_getinfo2, onInfoBack);
    }
    private void onInfoBack(JsonData msg)
    {
        // A day count of 0 shows its own message; any other count is followed by a localised
        // suffix.
        int days = (int)msg["data"]["day"];
        if (days == 0)
        {
            dayTxt.text = Manager.Language.GetString("ShareTipPanel.dayTxt.1", string.Empty);
        }
        else
        {
            dayTxt.text = days + Manager.Language.GetString("ShareTipPanel.dayTxt.2", string.Empty);
        }
        // The reward amount comes from the act_share_res setting, not from the server reply.
        ResInfo resInfo = ResInfo.str2info(act_share_res.value);
        numTxt.text = resInfo.num + "";
    }
    #region SHARESDK
    private ShareSDK ssdk;
    private Dictionary<string, LuckySharePanel.KeyInfo> keyDic;
    setting_info act_share_res;
    /// <summary>
    /// Only logs the authorisation result; fail results carry stack and msg entries, which are
    /// printed.
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("authorize success !Platform :" + type);

        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
    /// <summary>
    /// Only logs the user info result.
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            print("Get userInfo success !Platform :" + type);

        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }

    }
    /// <summary>
    /// Only a successful share sends ActShare_reward2; failure and cancel show a localised tip and
    /// send nothing.
    /// </summary>
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            Socket.Send(CMD.ActShare_reward2, null, null);
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            Tip.show(Manager.Language.GetString("LuckySharePanel.Tip1", string.Empty),20);
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Tip.show(Manager.Language.GetString("LuckySharePanel.Tip2", string.Empty), 20);
            print("cancel !");
        }
    }
    /// <summary>
    /// Only logs the friend list result.
    /// </summary>
    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }

    }

    /// <summary>
    /// Only logs the follow result.
    /// </summary>
    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("Follow friend successfully !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
    #endregion
}
