/*
 * Runs an invite panel that shows the player's own invite code with a copy button, and offers a
 * field for redeeming a key. Whenever the panel is enabled with a live socket, it requests invite
 * info. The reply fills in the code and the invite count out of the `invite_num_max` setting. On
 * the first such enable, it also lays out the invite reward items across up to six item boxes.
 * Redeeming sends the typed key to the server, and the fetch reply only raises a tip.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputKeyPanel : BaseMonoBehaviour
{
    public UIInput cdkeyTxt;
    public UIButton copyBtn;
    public UIGrid grid;
    private setting_info invite_reward;
    private setting_info invite_level;
    public ItemBox item1;
    public ItemBox item2;
    public ItemBox item3;
    public ItemBox item4;
    public ItemBox item5;
    public ItemBox item6;
    private ArrayList itemList;
    public UIButton keyBtn;

    public UIInput keyTxt;
    public UILabel descTxt;
    public UILabel getTxt;
    private UILabel copyBtnTxt;
    private UILabel keyBtnTxt;

    public void Awake()
    {
        copyBtnTxt = copyBtn.transform.FindChild("txt").GetComponent<UILabel>();
        keyBtnTxt = keyBtn.transform.FindChild("txt").GetComponent<UILabel>();
        copyBtnTxt.text = Manager.Language.GetString("InputKeyPanel.copyBtnTxt");
        keyBtnTxt.text = Manager.Language.GetString("InputKeyPanel.keyBtnTxt");
        UIEventListener.Get(keyBtn.gameObject).onClick = onClick;
        UIEventListener.Get(copyBtn.gameObject).onClick = onClick;
        cdkeyTxt.defaultText = Manager.Language.GetString("InputKeyPanel.cdkeyTxt");
        // Submitting the invite-code field puts the invite code back, on every submit.
        EventDelegate.Add(keyTxt.onSubmit, delegate ()
        {
            keyTxt.value = Data.activity.inviteInfo.code;
        }, false);
    }

    public void OnEnable()
    {
        if (Socket)
        {
            Socket.addCallBack(CMD.ActGift_getinfo, onInfo);
            Socket.addCallBack(CMD.ActGift_fetch, onReward);

            // `invite_reward` works as a first-time flag, so the settings and reward boxes are set
            // up once per panel instance.
            if (invite_reward == null)
            {
                invite_reward = (setting_info)Cache.SettingInfo["invite_reward"];
                invite_level = (setting_info)Cache.SettingInfo["invite_level"];

                descTxt.text = string.Format(Manager.Language.GetString("InputKeyPanel.descTxt"), "Lv.", invite_level.value);

                if (itemList == null)
                    itemList = new ArrayList { item1, item2, item3, item4, item5, item6 };
                // All six boxes are hidden first, then one box is shown for each reward item in
                // order. The reward setting is expected to list at most six items, one per box.
                for (int i = 0; i < itemList.Count; i++)
                {
                    ItemBox box = (ItemBox)itemList[i];
                    box.gameObject.SetActive(false);
                }

                List<ItemInfo> list = ResInfo.str2itemList(invite_reward.value);
                for (int i = 0; i < list.Count; i++)
                {
                    ItemBox box = (ItemBox)itemList[i];
                    box.show(list[i], true);
                    box.gameObject.SetActive(true);
                }
            }

            show();
        }
    }

    public void OnDisable()
    {
        if (Socket)
        {
            Socket.removeCallBack(CMD.ActGift_getinfo, onInfo);
            Socket.removeCallBack(CMD.ActGift_fetch, onReward);
        }
    }

    /// <summary>
    /// Sets both the placeholder and the value to the code, so the field shows it even when
    /// emptied. The text reads as the invite count out of the `invite_num_max` setting value.
    /// </summary>
    private void onInfo(JsonData msg)
    {
        Data.activity.initInviteInfo(msg["data"]);
        keyTxt.defaultText = Data.activity.inviteInfo.code;
        keyTxt.value = Data.activity.inviteInfo.code;

        setting_info max = (setting_info)Cache.SettingInfo["invite_num_max"];
        getTxt.text= string.Format(Manager.Language.GetString("InputKeyPanel.getTxt"), Data.activity.inviteInfo.count, max.value);
    }

    private void onReward(JsonData msg)
    {
        Tip.show(Manager.Language.GetString("InputKeyPanel.onReward.tip"), 20);
    }

    public void show()
    {
        Socket.Send(CMD.ActGift_getinfo);
    }

    /// <summary>
    /// Handles both buttons: the key button redeems and any other click copies the invite code.
    /// </summary>
    private void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (keyBtn.gameObject == go)
        {
            JsonData data = new JsonData();
            data["id"] = cdkeyTxt.value;
            Socket.Send(CMD.ActGift_fetch, data);
            // The field is cleared right after sending, without waiting for the server reply.
            cdkeyTxt.value = string.Empty;
        }
        else
        {
            ClipboardTools.CopyToClipboard(keyTxt.value);
            Tip.show(Manager.Language.GetString("InputKeyPanel.onClick.tip"), 20);
        }
    }
}
