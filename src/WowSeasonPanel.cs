/*
 * Runs the world-war season ranking panel. Awake caches child nodes, wires the detail and return
 * buttons, hides the five rank rows and fills the static texts from the cached season descriptions
 * through show. Each enable registers a socket handler and requests faction info. The reply is
 * stored in Data.worldWar, the player's score goes into the sixth row, and InitValue fills the
 * ranked rows. The detail button swaps bg for bg2 and the return button swaps back. Disabling
 * removes the handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class WowSeasonPanel : BaseMonoBehaviour {

    private GameObject detBtn;
    private GameObject rank1Obj;
    private GameObject rank2Obj;
    private GameObject rank3Obj;
    private GameObject rank4Obj;
    private GameObject rank5Obj;
    private GameObject rank6Obj;
    private GameObject bg1;
    private GameObject bg2;
    private GameObject returnBtn;
    private GameObject tipsprite;

    private UILabel excalTxt;
    private UILabel titleTxt;
    private UILabel balanceTimeTxt;
    private UILabel awardTimeTxt;
    private UILabel tipTxt;
    private UILabel MsgTxt;
    private UILabel mygrade;

    private int score;
    private List<ItemBox> itemList;
    private List<Transform> rankTrans;

    void Awake() {
        detBtn = transform.Find("bg/detBtn").gameObject;
        rank1Obj = transform.Find("bg/from/Sprite1/rank1Obj").gameObject;
        rank2Obj = transform.Find("bg/from/Sprite2/rank2Obj").gameObject;
        rank3Obj = transform.Find("bg/from/Sprite3/rank3Obj").gameObject;
        rank4Obj = transform.Find("bg/from/Sprite4/rank4Obj").gameObject;
        rank5Obj = transform.Find("bg/from/Sprite5/rank5Obj").gameObject;
        rank6Obj = transform.Find("bg/from/Sprite6/rank6Obj").gameObject;

        bg1 = transform.Find("bg").gameObject; 
        bg2 = transform.Find("bg2").gameObject;

        returnBtn = transform.Find("bg2/returnBtn").gameObject;

        excalTxt = transform.Find("bg/excal/excalTxt").GetComponent<UILabel>();
        titleTxt = transform.Find("titleTxt").GetComponent<UILabel>();
        balanceTimeTxt = transform.Find("balanceTimeTxt").GetComponent<UILabel>();
        awardTimeTxt = transform.Find("awardTimeTxt").GetComponent<UILabel>();
        tipTxt = transform.Find("tipTxt").GetComponent<UILabel>();
        MsgTxt = transform.Find("bg2/Scroll View/MsgTxt").GetComponent<UILabel>(); 
        // The sixth row is not in rankTrans, so it stays visible and only shows the player's own
        // score.
        mygrade = rank6Obj.transform.Find("grade").GetComponent<UILabel>();  

        UIEventListener.Get(detBtn).onClick = onClick;
        UIEventListener.Get(returnBtn).onClick = onClick; 

        // Only rows 1–5 are filled from server data, and they stay hidden until a reply arrives.
        rankTrans = new List<Transform> { rank1Obj.transform, rank2Obj.transform, rank3Obj.transform, rank4Obj.transform, rank5Obj.transform };
        for (int i = 0; i < rankTrans.Count; i++) {
            rankTrans[i].gameObject.SetActive(false);
        }
        // Because this runs in Awake, the description texts come from the cache before any server
        // reply.
        show();
    }

    public void OnEnable() {
        // The handler is added before the request is sent so the reply has a receiver. With no
        // socket, nothing is requested.
        if (Socket) {
            Socket.addCallBack(CMD.WorldWar_getFInfo, OnMsg);
            Socket.Send(CMD.WorldWar_getFInfo);
        }
    }

    /// <summary>
    /// A hidden panel no longer handles replies. The next OnEnable registers the handler again and
    /// fetches fresh data.
    /// </summary>
    public void OnDisable() {
        if (Socket) {
            Socket.removeCallBack(CMD.WorldWar_getFInfo, OnMsg);
        }
    }

    void OnMsg(LitJson.JsonData msg) {
        // This must run before InitValue, which reads fInfoactionList.
        Data.worldWar.initFInfoActionList(msg["data"]);
        score = (int)msg["data"]["score"];
        mygrade.text = score + "";
        InitValue();
    } 

	void onClick( GameObject go ){
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == detBtn) {
            bg1.gameObject.SetActive(false); 
            bg2.gameObject.SetActive(true);

            // The detail page reuses the explanation text that show set from description 3.
            MsgTxt.text = excalTxt.text;
        }
        else if (go == returnBtn) {
            bg1.gameObject.SetActive(true);
            bg2.gameObject.SetActive(false); 
        }
	}


    private void InitValue() {
        // All rows are hidden first, so rows left over from an earlier, longer reply do not stay
        // visible.
        for (int i = 0; i < rankTrans.Count;i++ ) {
            rankTrans[i].gameObject.SetActive(false);
        } 

        // Entry i fills row i and uses reward record i + 1. For example, the first entry uses the
        // rank-1 reward.
        for (int i = 0; i < Data.worldWar.fInfoactionList.Count; i++) {
            WorldWarData.FInfoActionInfo infoActionInfo = Data.worldWar.fInfoactionList[i];
            UISprite rankImg = rankTrans[i].Find("rankImg").GetComponent<UISprite>();
            UILabel rankLabel = rankTrans[i].Find("rankLabel").GetComponent<UILabel>();
            UILabel unionName = rankTrans[i].Find("unionName").GetComponent<UILabel>();
            UILabel grade = rankTrans[i].Find("grade").GetComponent<UILabel>(); 
            ItemBox itembox1 = rankTrans[i].Find("Grid/ItemBox1").GetComponent<ItemBox>();
            ItemBox itembox2 = rankTrans[i].Find("Grid/ItemBox2").GetComponent<ItemBox>();
            ItemBox itembox3 = rankTrans[i].Find("Grid/ItemBox3").GetComponent<ItemBox>(); 
            // Rebuilt for each row, so it holds only that row's three boxes.
            itemList = new List<ItemBox>(); 
            itemList.Add(itembox1); 
            itemList.Add(itembox2);
            itemList.Add(itembox3);


            wow_season_rank_reward wowrankreward = (wow_season_rank_reward)Cache.wowseasonrankrewardList[i + 1]; 
            List<ItemInfo> rewards = ResInfo.str2itemList(wowrankreward.reward);

            // A reward string with n items fills the first n boxes. The boxes after n keep
            // whatever state they had before.
            for (int j = 0; j < rewards.Count; j++)
            {
                ItemBox item = itemList[j];
                item.show(rewards[j], true);
                item.gameObject.SetActive(true);
            } 

			// Ranks 1–3 show the sprite "rank1" to "rank3". Higher ranks hide the sprite and show
			// the number label, for example "5".
			rankImg.spriteName = "rank" + infoActionInfo.rank;
			rankImg.MakePixelPerfect();

			rankLabel.text = infoActionInfo.rank.ToString();
            rankImg.gameObject.SetActive(infoActionInfo.rank <= 3);
            rankLabel.gameObject.SetActive(infoActionInfo.rank > 3);
            unionName.text = infoActionInfo.name;
            grade.text = infoActionInfo.score.ToString(); 

            wow_siege_rank_reward wowsiegerankreward = (wow_siege_rank_reward)Cache.WowSiegeRankReward[infoActionInfo.rank];
            rankTrans[i].gameObject.SetActive(true);
        }
    }

    public void show() {
        gameObject.SetActive(true);
        bg1.gameObject.SetActive(true);
        bg2.gameObject.SetActive(false);
           
        wow_season_rank_reward rankreward = (wow_season_rank_reward)Cache.wowseasonrankrewardList[1];
        // Description keys 1–5 fill, in order, the title, award time, explanation, tip and balance
        // time.
        wow_season_desc sd = (wow_season_desc)Cache.wowseasondescList[1];
        titleTxt.text = sd.desc;

        wow_season_desc sd1 = (wow_season_desc)Cache.wowseasondescList[2];
        awardTimeTxt.text = sd1.desc;

        wow_season_desc sd2 = (wow_season_desc)Cache.wowseasondescList[3];
        excalTxt.text = sd2.desc;

        wow_season_desc sd3 = (wow_season_desc)Cache.wowseasondescList[4];
        tipTxt.text = sd3.desc ;        

        wow_season_desc sd4 = (wow_season_desc)Cache.wowseasondescList[5];
        balanceTimeTxt.text = sd4.desc ; 
	} 

}
