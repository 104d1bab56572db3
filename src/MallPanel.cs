/*
 * Runs the shop screen, where toggle tabs choose what the list shows. btn1 shows deposit entries
 * from Cache.DepositList, btn2 and btn3 show mall entries of type "tuijian" or "cailiao" from
 * Cache.MallList, and btn4 shows an empty list. While enabled, the panel registers handlers for
 * the mall-info and buy replies. show asks for the mall info when Data.mall is not initialised yet
 * and renders the current tab at once. Both replies update Data.mall and then call list.showLimit,
 * which refreshes the limit badges on rows already on screen.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;

public class MallPanel : BaseMonoBehaviour {

    public GameObject backBtn;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;
    public GameObject btn4;
	public MallScrollView list;
    public MallDetailPanel detailPanel;
	/// <summary>
	/// Per-tab lists, sorted by rank and built on first use. They are never rebuilt, so later
	/// changes to the caches do not appear here.
	/// </summary>
	ArrayList goldList;
	ArrayList tuijianList;
	ArrayList cailiaoList;

    void Awake() {
		UIEventListener.Get (backBtn).onClick = this.onClick;
		UIEventListener.Get (btn1).onClick = this.onClick;
		UIEventListener.Get (btn2).onClick = this.onClick;
		UIEventListener.Get (btn3).onClick = this.onClick;
		UIEventListener.Get (btn4).onClick = this.onClick;
		list.removeItems ();
    }

    public void OnEnable() {
		if (Socket) {
			Socket.addCallBack (CMD.Mall_getinfo,new GameSocket.SocketCallback (onBatch));
			Socket.addCallBack (CMD.Mall_buy,new GameSocket.SocketCallback (onBuy));
			show ();
		}
    }

	public void OnDisable(){
		if (Socket) {
			Socket.removeCallBack (CMD.Mall_getinfo,new GameSocket.SocketCallback (onBatch));
			Socket.removeCallBack (CMD.Mall_buy,new GameSocket.SocketCallback (onBuy));
		}
	}

	void onBuy(JsonData msg){
		// The buy reply carries data.id and data.buy_num. Each is converted through its string
		// form, and the count is added to the local purchase tally.
		int id = Convert.ToInt32 (msg ["data"] ["id"].ToString ());
		int num = Convert.ToInt32 (msg ["data"] ["buy_num"].ToString ());
		Data.mall.addBuyCount (id, num);
		list.showLimit ();
	}

	void onBatch(JsonData msg){
		Data.mall.initData (msg ["data"]);
		Data.mall.init ();
		list.showLimit();
	}
		
	public void show(){
		// checkShow runs without waiting for the reply. Rows built before the data arrives skip
		// their limit display, and onBatch fills it in afterwards through showLimit.
		if (!Data.mall.Init) {
			Socket.Send (CMD.Mall_getinfo);
		}
		checkShow ();
	}

    private void checkShow() {
		// The old rows are cleared first. The tab is whichever toggle reads true, tested in
		// btn1..btn4 order.
		list.removeItems ();
        if (getValue(btn1)) {
			if (goldList == null) {
				goldList = new ArrayList();
                foreach (System.Collections.DictionaryEntry entry in Cache.DepositList) {
                    deposit d=(deposit)entry.Value;
                    goldList.Add(d);
                }

				goldList.Sort (new OrderCompare2 ());
			}

			for (int i = 0; i < goldList.Count; i++) {
                list.addItem((deposit)goldList[i]);
			}
        } else if (getValue(btn2)) {
			initData ();

			for (int i = 0; i < tuijianList.Count; i++) {
                list.addItem((mall)tuijianList[i]);
			}
        } else if (getValue(btn3)) {
			initData ();

			for (int i = 0; i < cailiaoList.Count; i++) {
                list.addItem((mall)cailiaoList[i]);
			}
        } else if (getValue(btn4)) {
        }

		list.Reposition ();
    }



	void initData(){
		// Both lists are built together. Entries whose type is neither "tuijian" nor "cailiao" go
		// into neither list.
		if (tuijianList == null || cailiaoList == null) {
			tuijianList = new ArrayList ();
			cailiaoList = new ArrayList ();
            foreach (System.Collections.DictionaryEntry entry in Cache.MallList) {
                mall d=(mall)entry.Value;
                if (d.type== "tuijian") {
                    tuijianList.Add(d);
                }
                else if (d.type == "cailiao") {
                    cailiaoList.Add(d);
                }
            }

			cailiaoList.Sort (new OrderCompare ());
			tuijianList.Sort (new OrderCompare ());
		}
	}

    private bool getValue(GameObject btn) {
        // Each tab button is expected to carry a UIToggle. Without one, GetComponent returns null
        // and reading value throws.
        UIToggle toggle = btn.GetComponent<UIToggle>();
        return toggle.value;
    }

    private void onClick(GameObject go) {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        // Every button plays the click sound. Each tab button re-renders through checkShow, which
        // reads the toggle states rather than which button was clicked.
        if (backBtn == go) {
            main.showIndexPanel();
        } else if (btn1 == go) {
            checkShow();
        } else if (btn2 == go) {
            checkShow();
        } else if (btn3 == go) {
            checkShow();
        } else if (btn4 == go) {
            checkShow();
        }
    }

	class OrderCompare : IComparer{
		public int Compare (object x, object y)
		{
			mall  k1 =(mall)x;
			mall  k2 = (mall)y;
			// Sorts in ascending rank. For example, rank 1 against rank 3 returns -2, so rank 1
			// comes first.
			return k1.rank - k2.rank ;
		}
	}
    class OrderCompare2 : IComparer {
        public int Compare(object x, object y) {
            deposit k1 = (deposit)x;
            deposit k2 = (deposit)y;
            return k1.rank - k2.rank;
        }
    }
}
