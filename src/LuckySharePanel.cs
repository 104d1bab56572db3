/*
 * Runs a share panel that posts an image to WeChat or WeChat Moments through ShareSDK and asks the
 * server for a share reward after a successful share. `show` stores the share entry and fills in
 * the texts. The two share buttons read the image URL from `Data.activity.shareData`. `Start` sets
 * up the ShareSDK component on the same object with WeChat credentials chosen by bundle
 * identifier, and then attaches result handlers. Only the share handler sends anything to the
 * server or shows tips; the others only log.
 */
using cn.sharesdk.unity3d;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LuckySharePanel : BaseMonoBehaviour
{
    /// <summary>
    /// Holds the WeChat app id and secret used for one bundle identifier.
    /// </summary>
    public class KeyInfo
    {
        public string key;
        public string sec;
    }

    private GameObject smallCloseBtn;
    private UILabel descTxt1;
    private UILabel descTxt2;
    private UILabel descTxt3;

    private GameObject weChatBtn;
    private GameObject appBtn;

    private UILabel numTxt;

    /// <summary>
    /// Share entry passed to the last `show` call. Its id is what the reward request sends, so
    /// `show` must run before any share completes.
    /// </summary>
    private ActivityData.ShareInfo _info;

    ShareSDK ssdk;

    private Dictionary<string, KeyInfo> keyDic;


    void Awake()
    {
        InitPanel();
    }

    void InitPanel()
    {
        smallCloseBtn = transform.FindChild("smallCloseBtn").gameObject;
        descTxt1 = transform.FindChild("descTxt1").GetComponent<UILabel>();
        descTxt2 = transform.FindChild("descTxt2").GetComponent<UILabel>();
        descTxt3 = transform.FindChild("descTxt3").GetComponent<UILabel>();

        weChatBtn = transform.FindChild("weChatBtn").gameObject;
        appBtn = transform.FindChild("appBtn").gameObject;

        numTxt = transform.FindChild("descTxt3/numTxt").GetComponent<UILabel>();

        UIEventListener.Get(smallCloseBtn).onClick = onMouseClick;
        UIEventListener.Get(weChatBtn).onClick = onMouseClick;
        UIEventListener.Get(appBtn).onClick = onMouseClick;
        descTxt3.text = Manager.Language.GetString("LuckySharePanel.descTxt3");
    }

    /// <summary>
    /// If the panel has never been active, `SetActive(true)` runs `Awake` first, so the private
    /// labels exist before they are written below.
    /// </summary>
    public void show(ActivityData.ShareInfo value)
    {
        _info = value;

        gameObject.SetActive(true);
        descTxt1.text = value.desc_1;
        descTxt2.text = value.desc_2;
        ResInfo info = ResInfo.str2info(value.res);
        numTxt.text = "" + info.num;
    }

    void onMouseClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == smallCloseBtn)
        {
            main.hideLuckySharePanel();
        }
        else if (go == weChatBtn)
        {
            // With no image URL, the panel shows a tip and does not share at all. The WeChat
            // Moments branch below uses the same check.
            if (string.IsNullOrEmpty(Data.activity.shareData.image))
            {
                Tip.show(Manager.Language.GetString("LuckySharePanel.Tip"), 20);
                return;
            }

            ShareContent content = new ShareContent();
            content.SetText("text");
            content.SetImageUrl(Data.activity.shareData.image);
            content.SetTitle("Wonderful");
            content.SetShareType((int)ContentType.Image);

            ssdk.ShareContent(PlatformType.WeChat, content);
        }
        else if (go == appBtn)
        {
            if (string.IsNullOrEmpty(Data.activity.shareData.image))
            {
                Tip.show(Manager.Language.GetString("LuckySharePanel.Tip"), 20);
                return;
            }

            ShareContent content = new ShareContent();
            content.SetText("text");
            content.SetImageUrl(Data.activity.shareData.image);
            content.SetTitle("Wonderful");
            content.SetShareType((int)ContentType.Image);

            ssdk.ShareContent(PlatformType.WeChatMoments, content);
        }
    }

    public void Start()
    {
        // 挂在 ShareSDK prefab 上
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        // The bundle identifier is logged before the lookup. If the identifier has no entry, the
        // dictionary indexer throws, and setup stops before `init` or the handlers run.
        keyDic = new Dictionary<string, KeyInfo>();
        keyDic.Add("com.braleza.yzdzz.hl", new KeyInfo() { key = "WECHAT_APP_ID_1", sec = "WECHAT_APP_SECRET_1" });
        keyDic.Add("com.velrevia.dazuozhan", new KeyInfo() { key = "WECHAT_APP_ID_2", sec = "WECHAT_APP_SECRET_2" });
        keyDic.Add("com.braleza.huluwa", new KeyInfo() { key = "WECHAT_APP_ID_3", sec = "WECHAT_APP_SECRET_3" });
        print(Application.bundleIdentifier);
        KeyInfo info = keyDic[Application.bundleIdentifier];
        // Both WeChat and WeChat Moments get the same credentials, and `init` is called only after
        // they are set.
        ssdk.devInfo.wechat.app_id = info.key;
        ssdk.devInfo.wechat.app_secret = info.sec;
        ssdk.devInfo.wechatMoments.app_id = info.key;
        ssdk.devInfo.wechatMoments.app_secret = info.sec;
        ssdk.init();

        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ssdk.followFriendHandler = OnFollowFriendResultHandler;
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    private void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success) { print("authorize success !Platform :" + type); }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    private void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            print("Get userInfo success !Platform :" + type);
        }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    /// <summary>
    /// A successful share reports the stored share id to the server with `ActShare_reward`. A
    /// failure or a cancel only shows a tip and logs.
    /// </summary>
    private void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            //通知服务器领取分享奖励
            JsonData data = new JsonData();
            data["id"] = _info.id;
            Socket.Send(CMD.ActShare_reward, data);

            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            Tip.show(Manager.Language.GetString("LuckySharePanel.Tip1"), 20);
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Tip.show(Manager.Language.GetString("LuckySharePanel.Tip2"), 20);
            print("cancel !");
        }
    }

    private void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    private void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success) { print("Follow friend successfully !"); }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

}
