/*
 * Runs a fortune-cat activity panel where each knock on a drum earns coins toward a cat level. On
 * enable it asks the server for the activity state, and `onInfo` and `onKnock` store each reply in
 * `Data.activity` and redraw through `show`. A drum click first checks whether free knocks remain.
 * If none do, it asks for a diamond confirmation. It then plays the knock animation, which sends
 * the knock request when it finishes. `oldLevel` lets `onKnock` detect a level change by comparing
 * the level `show` last drew against the level in the new reply.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;

public class FortuneCatPanel : BaseMonoBehaviour
{
    public UISpriteAnimation hanf1;
    public UISpriteAnimation hanf2;

    public GameObject dagu;
    public GameObject mao;
    public GameObject tips;
    public GameObject tipBtn;
    public GameObject zuan;
    public UISprite lineBar;

    /// <summary>
    /// Setting that gives the number of free knocks; `Awake` converts its value into `maxCount`.
    /// </summary>
    private setting_info act_neko_free;
    private int maxCount;

    public CatLevelUpPanel levelUpPanel;
    /// <summary>
    /// Level shown by the previous `show` call. It stays 0 until the first server reply has been
    /// drawn, so `onKnock` cannot report a level-up before any info has arrived.
    /// </summary>
    private int oldLevel;

    public UILabel levelTxt;
    public UILabel freeTxt;
    public UILabel nowTxt;
    public UILabel nextTxt;
    public UILabel showTxt;

    private UILabel describeTxt;
    private UILabel ModulartitleTxt;
    private UILabel clickTxt;
    private UILabel currentTxt;
    private UILabel afterTxt;

    #region UI Load
    private void InitPanel()
    {
        describeTxt = transform.FindChild("Sprite/Sprite/describeTxt").GetComponent<UILabel>();
        ModulartitleTxt = transform.FindChild("ModulartitleTxt").GetComponent<UILabel>();
        clickTxt = transform.FindChild("clickTxt").GetComponent<UILabel>();
        currentTxt = transform.FindChild("di/currentTxt").GetComponent<UILabel>();
        afterTxt = transform.FindChild("di/afterTxt").GetComponent<UILabel>();
        InitDefaultUIlabel();
    }
    private void InitDefaultUIlabel()
    {
        describeTxt.text = Manager.Language.GetString("FortuneCatPanel.describeTxt");
        ModulartitleTxt.text = Manager.Language.GetString("FortuneCatPanel.ModulartitleTxt");
        clickTxt.text = Manager.Language.GetString("FortuneCatPanel.clickTxt");
        currentTxt.text = Manager.Language.GetString("FortuneCatPanel.currentTxt");
        afterTxt.text = Manager.Language.GetString("FortuneCatPanel.afterTxt");
    }
    #endregion

    /// <summary>
    /// `InitPanel` must run before anything touches the private labels. Both hand animations are
    /// rewound and paused so that they only move when `showknock` plays them.
    /// </summary>
    void Awake()
    {
        InitPanel();
        act_neko_free = (setting_info)Cache.SettingInfo["act_neko_free"];

        hanf1.ResetToBeginning();
        hanf2.ResetToBeginning();
        hanf1.Pause();
        hanf2.Pause();

        UIEventListener.Get(dagu).onClick = onClick;
        UIEventListener.Get(tipBtn).onPress = onPress;
        maxCount = Convert.ToInt32(act_neko_free.value);
    }

    /// <summary>
    /// Callbacks are registered before the info request goes out, so the reply is always handled.
    /// Each enable triggers a fresh fetch.
    /// </summary>
    public void OnEnable()
    {
        if (Socket)
        {
            Socket.addCallBack(CMD.ActNeko_knock, onKnock);
            Socket.addCallBack(CMD.ActNeko_getinfo, onInfo);
            Socket.Send(CMD.ActNeko_getinfo);
        }
    }

    /// <summary>
    /// Removes exactly the two callbacks `OnEnable` added, so repeated enable and disable cycles
    /// never stack handlers.
    /// </summary>
    public void OnDisable()
    {
        if (Socket)
        {
            Socket.removeCallBack(CMD.ActNeko_knock, onKnock);
            Socket.removeCallBack(CMD.ActNeko_getinfo, onInfo);
        }
    }

    #region Callback
    private void onInfo(JsonData msg)
    {
        Data.activity.initActCat(msg["data"]);
        show();
    }

    /// <summary>
    /// Reply to a knock: it stores the new state, may open the level-up panel, redraws, and shows a
    /// crit banner when the multiplier is above 1.
    /// </summary>
    private void onKnock(JsonData msg)
    {
        Data.activity.initActCat(msg["data"]);

        // This must run before `show()`, because `show` overwrites `oldLevel` with the new level.
        // The reward is read from the entry at index level − 1. For example, reaching level 3
        // reads entry 2. If that entry is null, the last entry is used.
        if (oldLevel != 0 && oldLevel != Data.activity.actCat.level)//升级
        {
            act_neko e = (act_neko)Cache.ActNekoList[Data.activity.actCat.level - 1];
            if (e == null) e = (act_neko)Cache.ActNekoList[Cache.ActNekoList.Count - 1];
            ResInfo info = ResInfo.str2info(e.level_up_reward);
            levelUpPanel.show(Data.activity.actCat.level, info.num);
        }

        show();

        main.diamond.show(500, 2);

        // A crit of 1 means no multiplier, so only values such as 2 or 3 show the banner.
        if (Data.activity.actCat.crit > 1)
        {
            showTxt.gameObject.SetActive(true);
            showTxt.text = string.Format(Manager.Language.GetString("FortuneCatPanel.showTxt"), Data.activity.actCat.crit);

            // The banner shrinks from 10× to normal size in 0.15 s. `onFinished` is cleared before
            // the new handler is added, so handlers from earlier crits do not pile up. The banner
            // hides itself 2 s after the tween ends.
            TweenScale tw = MovieUtils.getComponent<TweenScale>(showTxt.gameObject);
            tw.delay = 0;
            tw.duration = 0.15f;
            tw.from = new Vector2(10, 10);
            tw.to = new Vector2(1, 1);
            tw.ignoreTimeScale = false;

            tw.ResetToBeginning();
            tw.PlayForward();
            tw.onFinished.Clear();
            EventDelegate.Add(tw.onFinished, delegate()
            {
                MovieUtils.delayCall(showTxt.gameObject, 2f, delegate()
                {
                    showTxt.gameObject.SetActive(false);
                });
            });
        }
    }
    #endregion

    /// <summary>
    /// Redraws the level, the free-knock or price text, and the coin bar from
    /// `Data.activity.actCat`. It also re-enables the drum collider that a free click disabled.
    /// </summary>
    public void show()
    {
        levelTxt.text = "Lv." + Data.activity.actCat.level;
        oldLevel = Data.activity.actCat.level;

        //免费次数
        if ((maxCount - Data.activity.actCat.num) > 0)
        {
            Data.role.act_neko = 1;
            freeTxt.text = string.Format(Manager.Language.GetString("FortuneCatPanel.freeTxt"), maxCount - Data.activity.actCat.num);
            zuan.SetActive(false);
        }
        else
        {
            Data.role.act_neko = 0;
            zuan.SetActive(true);

            // The first paid knock maps to index 1 of the price list. For example, with `maxCount`
            // 3 and `num` 3, the index is 3 − 3 + 1 = 1. If the entry there is null, the last
            // price is reused, so prices stop rising once the list runs out.
            int priceIndex = Data.activity.actCat.num - maxCount + 1;
            act_neko_price neko_price = (act_neko_price)Cache.ActNekoPriceList[priceIndex];
            if (neko_price == null)
                neko_price = (act_neko_price)Cache.ActNekoPriceList[Cache.ActNekoPriceList.Count - 1];
            ItemInfo item = ResInfo.str2item(neko_price.price);
            freeTxt.text = string.Format(Manager.Language.GetString("FortuneCatPanel.freeTxt1"), item.num, item.baseInfo.name);
        }

        //金币加成
        act_neko neko = (act_neko)Cache.ActNekoList[Data.activity.actCat.level];
        // The coin data for the current level is read at index `level`. A null entry falls back to
        // the last entry.
        if (neko == null)
            neko = (act_neko)Cache.ActNekoList[Cache.ActNekoList.Count - 1];

        ResInfo info = ResInfo.str2info(neko.coin);
        ResInfo next = ResInfo.str2info(neko.level_up_reward);
        nowTxt.text = "x" + StringUtil.formatCount(info.num);
        nextTxt.text = "x" + StringUtil.formatCount(next.num);
        // Multiplying by 1.0f forces floating-point division, so the bar fills in proportion. For
        // example, exp 30 against a level exp of 120 gives 0.25.
        lineBar.fillAmount = Data.activity.actCat.exp / (neko.exp * 1.0f);
        dagu.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Handles a drum click and uses the same free-knock test and price lookup as `show`.
    /// </summary>
    private void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == dagu)
        {
            if ((maxCount - Data.activity.actCat.num) > 0)
            {
                showknock();
                // A free knock disables the collider so that repeat clicks are ignored until the
                // server reply reaches `show` and re-enables it.
                dagu.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                int priceIndex = Data.activity.actCat.num - maxCount + 1;
                act_neko_price neko_price = (act_neko_price)Cache.ActNekoPriceList[priceIndex];
                if (neko_price == null)
                    neko_price = (act_neko_price)Cache.ActNekoPriceList[Cache.ActNekoPriceList.Count - 1];
                ItemInfo item = ResInfo.str2item(neko_price.price);
                // A paid knock only proceeds once the dialog is confirmed. Ticking the check box
                // records the CatBuy tip choice through `Data.addDiamondsTip`.
                DiamondsDialog.show
                    (
                        Manager.Language.GetString("DialogDefaultTitle"),
                        string.Format(Manager.Language.GetString("FortuneCatPanel.DiamondsDialog"), item.num),
                        Data.checkDiamondsTip(DiamondsTip.CatBuy),
                        (confirmed, check) =>
                        {
                            if (confirmed)
                            {
                                showknock();

                                if (check) Data.addDiamondsTip(DiamondsTip.CatBuy);
                            }
                        }
                    );
            }
        }
    }

    /// <summary>
    /// Squashes the cat twice at 0.12 s per step. The knock request is sent only after the fourth
    /// step, about 0.48 s in. Starting at 0.15 s, the drum squashes twice at 0.1 s per step, with a
    /// drum sound at the start and after the first squash.
    /// </summary>
    private void showknock()
    {
        hanf1.Play();
        mao.transform.DOScale(new Vector3(1.02f, 0.98f), 0.12f).OnComplete(() =>
        {
            mao.transform.DOScale(Vector3.one, 0.12f).OnComplete(() =>
            {
                mao.transform.DOScale(new Vector3(1.02f, 0.98f), 0.12f).OnComplete(() =>
                {
                    mao.transform.DOScale(Vector3.one, 0.12f);
                    Socket.Send(CMD.ActNeko_knock);
                });
            });
        });

        ToolKit.delayCall(0.15f, () =>
        {
            SoundUtils.PlaySFX("dagu");
            hanf2.Play();

            dagu.transform.DOScale(new Vector3(1.05f, 0.96f), 0.1f).OnComplete(() =>
            {
                SoundUtils.PlaySFX("dagu");
                dagu.transform.DOScale(Vector3.one, 0.1f).OnComplete(() =>
                {
                    dagu.transform.DOScale(new Vector3(1.05f, 0.96f), 0.1f).OnComplete(() =>
                    {
                        dagu.transform.DOScale(Vector3.one, 0.1f);
                    });
                });
            });
        });
    }

    /// <summary>
    /// The tooltip stays visible while the tip button is held and hides on release.
    /// </summary>
    private void onPress(GameObject go, bool state)
    {
        if (state)
        {
            UITooltip.Show(Manager.Language.GetString("FortuneCatPanel.UITooltip"));
        }
        else
        {
            UITooltip.Hide();
        }
    }
}
