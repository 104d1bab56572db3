/*
 * Draws one row of the shop list in one of two modes. show(deposit) sets up a top-up entry priced
 * in rmb, and show(mall) sets up an item entry priced from buy_money with the zuan1 marker shown.
 * Clicking useBtn starts a payment through Manager.pay for a deposit, or opens the detail panel of
 * the enclosing MallPanel for a mall entry. delayShow draws the purchase-limit badge and disables
 * the button when no purchases remain. show calls delayShow only once Data.mall is initialised,
 * and MallScrollView.showLimit calls it again later.
 */
using UnityEngine;
using LitJson;

public class MallScrollItem : BaseMonoBehaviour {

    public UISprite newIcon;
    public UISprite box;
    public UISprite icon;
    public GameObject limitSign;
    public GameObject zuan1;
    public GameObject rmb;
    public GameObject useBtn;
    public GameObject sellBtn;
    public UILabel nameTxt;
    public UILabel descTxt;
    public UILabel prizeTxt;
    public UILabel limitTxt;
    /// <summary>
    /// Each row holds one of these, set by the show overload it was built with. onClick tests
    /// _dinfo first, while delayShow tests _info first.
    /// </summary>
    mall _info;
    deposit _dinfo;

    public void Awake() {
		UIEventListener.Get (useBtn).onClick = this.onClick;
		UIEventListener.Get (sellBtn).onClick = this.onClick;
        // Both buttons stay hidden until a show call enables useBtn.
        useBtn.gameObject.SetActive(false);
        sellBtn.gameObject.SetActive(false);
    }

    private void onClick(GameObject go) {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == useBtn) {
            if (_dinfo != null) {
                // The third argument is "id|channel|server_id" and the last is the deposit id as a
                // string.
                Manager.pay(1, _dinfo.name, _dinfo.id.ToString() + "|" + Manager.loginMsg.channel + "|" + Data.role.server_id, _dinfo.id + string.Empty);
            } else if (_info != null) {
                NGUITools.FindInParents<MallPanel>(gameObject).detailPanel.show(_info);
            }
        } else if (go == sellBtn) {
        }
    }

    public void show(deposit info) {
        _dinfo = info;
        nameTxt.text = info.name;
        descTxt.text = info.des;
        // Deposit rows always use the quality-8 box, and their icon sprite name is "colorDiamonds"
        // plus the entry's icon value.
        box.spriteName = ItemConstants.getBoxNameByQuality(8);
        icon.spriteName = "colorDiamonds" + info.icon;
        newIcon.spriteName = "hot";
        if (info.buy_max > 0) {
            if (Data.mall.Init) {
                delayShow();
            }
        }

        zuan1.SetActive(false);
        rmb.SetActive(true);
        prizeTxt.text = info.rmb+string.Empty;
        useBtn.SetActive(true);
    }

    public void show(mall info) {
        _info = info;
        nameTxt.text = info.name;
        descTxt.text = info.des;
        // buy_value is parsed into an item so the row can take its box quality and icon.
        ItemInfo item = ResInfo.str2item(info.buy_value);
        box.spriteName = ItemConstants.getBoxNameByQuality(item.baseInfo.appraise);
        Res.showItemIcon(icon, item, true);
        if (!string.IsNullOrEmpty(info.sp_icon)) {
            newIcon.gameObject.SetActive(true);
            newIcon.spriteName = info.sp_icon;
        } else {
            newIcon.gameObject.SetActive(false);
        }

        if (info.buy_max > 0) {
            if (Data.mall.Init) {
                delayShow();
            }
        }

        useBtn.SetActive(true);
        zuan1.SetActive(true);
        ResInfo resInfo = ResInfo.str2info(info.buy_money);
        prizeTxt.text = resInfo.num+string.Empty;
    }

    /// <summary>
    /// times is buy_max minus the count already bought. For example, buy_max 3 with 1 bought
    /// formats the limit text with 2 and keeps the button enabled, while 3 bought shows the
    /// sold-out text and disables it. Entries with buy_max of 0 or less are left unchanged.
    /// </summary>
    public void delayShow() {
        UIButton b = useBtn.GetComponent<UIButton>();
        int times;
        if (_info != null) {
            times = _info.buy_max - Data.mall.getBuyCount(_info.id);
            if (_info.buy_max > 0) {
                limitSign.SetActive(true);
                if (times > 0) {
                    limitTxt.text = string.Format(Manager.Language.GetString("MallScrollItem.limitTxt"), times);
                } else {
                    limitTxt.text = Manager.Language.GetString("MallScrollItem.limitTxt1");
                }
                
                b.isEnabled = times > 0;
            }
        } else if (_dinfo != null) {
            // For deposits, the badge is first set from whether a limit exists, then forced on
            // inside the limited branch.
            limitSign.SetActive(_dinfo.buy_max > 0);
            times = _dinfo.buy_max - Data.mall.getBuyCount(_dinfo.id);
            if (_dinfo.buy_max > 0) {
                limitSign.SetActive(true);
                if (times > 0) {
                    limitTxt.text = string.Format(Manager.Language.GetString("MallScrollItem.limitTxt2"), times);
                } else {
                    limitTxt.text = Manager.Language.GetString("MallScrollItem.limitTxt3");
                }
                
                b.isEnabled = times > 0;
            }
        }
    }
}
