/*
 * Shows one mall entry for purchase, lets the player set a quantity, and sends the buy request.
 * show fills the labels, parses buy_value into an item and buy_money into a unit price, and sets
 * the upper bound max. Holding the minus or plus button repeats reduceNum or addNum until the
 * button is released. Each step clamps the count through checkCount and redraws the count and cost
 * labels. Confirming sends the entry id and count with Mall_buy and hides the panel. show must run
 * before any button is used, because the price and count logic read the fields it sets.
 */
using UnityEngine;
using LitJson;

public class MallDetailPanel : BaseMonoBehaviour {

	public UILabel titleTxt;
	public UILabel contentTxt;
	public UILabel countTxt;
	public UILabel costTxt;
	public UILabel limitTxt;

	public UIButton okBtn;
	public UIButton cancelBtn;
	public UIButton redBtn;
	public UIButton addBtn;
	public GameObject closeBtn;

    public UISprite box;
    public UISprite icon;
    public UISprite newIcon;

    /// <summary>
    /// The chosen quantity. It starts at 1 in show and is kept within min..max by checkCount.
    /// </summary>
    private int itemNum;
    private const int min = 1;
    /// <summary>
    /// Upper bound for itemNum. show resets it to 9999, or to the remaining purchases when the
    /// entry has a limit.
    /// </summary>
    private int max = 0;
    private mall _info;
    private ItemInfo _itemInfo;
    private ResInfo _resInfo;

    void Awake() {
        UIEventListener.Get(okBtn.gameObject).onClick = this.onClick;
        UIEventListener.Get(cancelBtn.gameObject).onClick = this.onClick;
		UIEventListener.Get(redBtn.gameObject).onPress = this.onPress;
		UIEventListener.Get(addBtn.gameObject).onPress = this.onPress;
		UIEventListener.Get (closeBtn).onClick = onClick;
    }

    private void onPress(GameObject go, bool ispress) {
		if (redBtn.gameObject==go) {
			if (ispress) {
				// The first call comes after 0.05 s and then repeats every 0.05 s while the button
				// is held. CancelInvoke on release stops every pending invoke on this behaviour,
				// and OnDisable does the same if the panel is hidden mid-press.
				this.InvokeRepeating("reduceNum",0.05f,0.05f);
			}else{
				this.CancelInvoke();
			}
		}else if(addBtn.gameObject==go){
			if (ispress) {
				this.InvokeRepeating("addNum",0.05f,0.05f);
			}else{
				this.CancelInvoke();
			}
		}
    }

    private void addNum() {
        // The count is stepped first and then clamped. For example, with max 3 and itemNum 3, the
        // value goes to 4 and comes back as 3, so holding plus just keeps showing 3.
        itemNum = checkCount(++itemNum);
        countTxt.text = itemNum.ToString();
        costTxt.text = getSellPrice(_itemInfo);
    }

    private void reduceNum() {
        itemNum = checkCount(--itemNum);
        countTxt.text = itemNum.ToString();
        costTxt.text = getSellPrice(_itemInfo);
    }

    private void onClick(GameObject go) {
        if (okBtn.gameObject == go) {
            JsonData d = new JsonData();
            d["id"] = _info.id;
            d["num"] = itemNum;
            // Only the id and quantity are sent. The price is not part of the request.
            Socket.Send(CMD.Mall_buy, d, null);
            gameObject.SetActive(false);
        } else if (cancelBtn.gameObject == go) {
            gameObject.SetActive(false);
        }else if (closeBtn == go) {
			gameObject.SetActive(false);
		}
    }

    private string getSellPrice(ItemInfo info) {
        // The product is computed in long, so a large count times a large unit price can't wrap.
        long need = (long)itemNum * _resInfo.num;
        int gold = Data.role.gold;
        string str = string.Empty;
        if (gold >= need) {
            str = "[00FF00]" + StringUtil.format(need) + "[-]";
        } else {
            str = "[ff0000]" + StringUtil.format(need) + "[-]";
        }

        str = str + "/" + StringUtil.format(gold);
        return str;
    }

    /// <summary>
    /// max is tested before min, so when max is below 1 the result is max, not 1.
    /// </summary>
    private int checkCount(int num) {
        if (num > max) {
            return max;
        }

        if (num < min) {
            return min;
        }

        return num;
    }

    void OnEnable() {
    }

    void OnDisable() {
		this.CancelInvoke ();
    }

    public void show(mall info) {
        gameObject.SetActive(true);
        _info = info;
        itemNum = 1;
        countTxt.text = 1.ToString();
        // The limit label is shown only for entries with a positive buy_max. The remaining-count
        // text is built either way.
        limitTxt.gameObject.SetActive(info.buy_max > 0);
        limitTxt.text = Manager.Language.GetString ("MallDetailPanel.limitTxt") + (info.buy_max - Data.mall.getBuyCount(_info.id));
        contentTxt.text = info.des;

        _itemInfo = ResInfo.str2item(info.buy_value);
        _resInfo = ResInfo.str2info(info.buy_money);
        costTxt.text = getSellPrice(_itemInfo);
        titleTxt.text = ItemConstants.getColorNameByQuality(_itemInfo);
        box.spriteName = ItemConstants.getBoxNameByQuality(_itemInfo.baseInfo.appraise);

        Res.showItemIcon(icon, _itemInfo, true);

        if (!string.IsNullOrEmpty(info.sp_icon)) {
            newIcon.gameObject.SetActive(true);
            newIcon.spriteName = info.sp_icon;
        } else {
            newIcon.gameObject.SetActive(false);
        }

		// For example, buy_max 5 with 2 already bought gives max 3. Unlimited entries keep 9999.
		max = 9999;
        if (info.buy_max > 0 && (info.buy_max - Data.mall.getBuyCount(_info.id))!=0) {
			max = info.buy_max - Data.mall.getBuyCount(_info.id);
			okBtn.isEnabled = (max > 0);
        }
    }
}
