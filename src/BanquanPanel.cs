/*
 * Shows three localized notice labels and, on show, keeps the panel visible for one second before
 * hiding it and running the callback. A static flag lets the panel appear only once, and later
 * calls just run the callback at once.
 */
using UnityEngine;
using System;
public class BanquanPanel : BaseMonoBehaviour {

    public GameObject black;
    private UILabel tip1;
    private UILabel tip2;
    private UILabel tip3;
    /// <summary>
    /// Static, so it is shared by every instance. Nothing here resets it, so after the first show
    /// the panel is not shown again.
    /// </summary>
    public static bool isShow = false;
    void Awake() {
        tip1 = transform.FindChild("tip1").GetComponent<UILabel>();
        tip2 = transform.FindChild("tip2").GetComponent<UILabel>();
        tip3 = transform.FindChild("tip3").GetComponent<UILabel>();

        tip1.text = Manager.Language.GetString("BanquanPanel.tip1");
        tip2.text = Manager.Language.GetString("BanquanPanel.tip2");
        tip3.text = Manager.Language.GetString("BanquanPanel.tip3");
    }

	public void Start () {
	
	}

    /// <summary>
    /// The callback runs in both cases, so callers can chain on it whether or not the panel is
    /// shown.
    /// </summary>
    public void show(Action callback) {
        if (isShow) {
            if(callback!=null){
                callback();
            }
            return; 
        }
        isShow = true;

        gameObject.SetActive(true);
        MovieUtils.delayCall(gameObject, 1F, () => {
            gameObject.SetActive(false);
            if(callback!=null){
                callback();
            }
        });
   }

    void onClick(GameObject go) {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        gameObject.SetActive(false); 
    }
}
