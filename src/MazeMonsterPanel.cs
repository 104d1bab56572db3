/*
 * Plays the dialogue for a maze event and then moves the player on. show stores the event and its
 * target cell and splits event_des on "|" into lines of the form speaker#model#text with an
 * optional #button. It also starts avatarPanel with showTalk as the callback. okBtn stays disabled
 * until that first showTalk. Each later click shows the next line, and the click after the last
 * line sends Maze_run with row and col and hides the panel.
 */
using UnityEngine;
using System;

using LitJson;

public class MazeMonsterPanel : BaseMonoBehaviour {
    public AvatarPanel avatarPanel;
    public UILabel talkTxt;
    public UILabel nameTxt;
    public UILabel btnTxt;
    public UILabel descTxt;
    public HeroBox hero;
    public UIButton okBtn;

    private string[] _sayInfo;
    /// <summary>
    /// Index of the next line to show. It is reset only when event_des has lines.
    /// </summary>
    private int count = 0;
    private fb_event _info;
    private int _x;
    private int _y;

    public void Awake() {
        UIEventListener.Get(okBtn.gameObject).onClick = this.onClick;
    }

    public void OnEnable() {
        if (Socket != null) {
        }
    }

    public void OnDisable() {
        if (Socket != null) {
        }

        CancelInvoke();
    }

    private void onInfoBack(JsonData msg) {
    }

    private void onClick(GameObject go) {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (_info == null) {
            gameObject.SetActive(false);
            return;
        }

        // When there are no lines, the first enabled click goes straight to sending the move.
        if (count < _sayInfo.Length) {
            showTalk();
        } else {
            JsonData d = new JsonData();
            d["row"] = _x;
            d["col"] = _y;
            Socket.Send(CMD.Maze_run, d);
            gameObject.SetActive(false);
        }
    }

    public void show(fb_event info, int x, int y) {
        gameObject.SetActive(true);
        _info = info;
        _x = x;
        _y = y;
        // When event_des is empty there are no lines and the default talk text stays.
        if (string.IsNullOrEmpty(info.event_des)) {
            talkTxt.text = Manager.Language.GetString("MazeMonsterPanel.talkTxt");
            _sayInfo = new string[0];
        } else {
            count = 0;
            _sayInfo = StringUtil.Split(info.event_des, "|");
        }

        descTxt.text = string.Format(Manager.Language.GetString("MazeMonsterPanel.descTxt"), Cache.getDescByCpi(Data.role.cpi, info.cpi));
        // The button is enabled by showTalk, once avatarPanel finishes and calls it back.
        okBtn.isEnabled = false;
        avatarPanel.show(true, info.model_left, info.model, false, showTalk);
        // When lines exist, the talk label is cleared so the first line can appear through
        // showTalk. Otherwise the default text from above stays.
        talkTxt.text = _sayInfo.Length == 0 ? talkTxt.text : string.Empty;
        nameTxt.text = string.Empty;
        hero.hide();
    }

    private void showTalk() {
        okBtn.isEnabled = true;
        // The button is enabled even when no line is left, so the player can always continue.
        if (count >= _sayInfo.Length) {
            return;
        }

        string str = _sayInfo[count];
        count++;
        // Empty segments, such as those from "a||b" or a trailing "|", are skipped by moving
        // straight on to the next line.
        if (string.IsNullOrEmpty(str)) {
            showTalk();
            return;
        }
        string[] strAry = StringUtil.Split(str, "#");
        // The player's character speaks when the first field is "role", or when the model field
        // matches model_left. For example, "role#x#Hello" uses the role name and the master hero's
        // model.
        bool isRole = strAry[0] == "role";
        bool doubleShow = !string.IsNullOrEmpty(_info.model_left);
        if (!isRole) {
            isRole = _info.model_left == strAry[1];
        }

        string name = isRole ? Data.role.role_name : strAry[0];
        // With a left model present, the name always comes from the line, and the player's side
        // uses model_left as its model.
        if (doubleShow) {
            name = strAry[0];
        }
        string mod = isRole ? Data.hero.master.mod + string.Empty : strAry[1];
        if (isRole && doubleShow) {
            mod = _info.model_left;
        }

        string text = strAry[2];
        // An optional fourth field becomes the button label. Otherwise the standard confirm text
        // is used.
        string btn = strAry.Length > 3 ? strAry[3] : Manager.Language.GetString("BtnEnsure");
        // Quality is the master hero's for the player and a fixed 2 for others.
        nameTxt.text = HeroConstants.getHeroName(name, isRole ? Data.hero.master.quality : 2);
        talkTxt.text = text;
        hero.show(mod, isRole ? Data.hero.master.quality : 2, true);
        btnTxt.text = btn;

        // The emotion marker goes on the speaker's side and is hidden on the other side.
        if (isRole) {
            avatarPanel.avatar1.showEmotion(BaseAvatar.Face.dian);
            avatarPanel.avatarRight.hideEmotion();
        } else {
            avatarPanel.avatarRight.showEmotion(BaseAvatar.Face.dian);
            avatarPanel.avatar1.hideEmotion();
        }
    }
}
