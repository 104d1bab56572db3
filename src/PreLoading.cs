/*
 * Shows a loading screen while the next scene loads in the background, with a tip that changes
 * every three seconds. PreLoad starts the load with activation held back, and checkLoadScene, run
 * repeatedly by InvokeRepeating, moves the shown percentage toward the real one step by step; only
 * at 100 is the scene allowed to activate. Start does nothing when GlobalTools.GotoInitDate
 * returns false.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoading : BaseMonoBehaviour	
{
	public UILabel showInfoTxt;
	public UILabel perTxt;

	public UITexture logo;

	public GameObject lightBall;
	public UISprite line;

	private AsyncOperation op;

	private int showPercent = 0;
	private int nowPercent=0;
		
	private const int startX=-286;
	private const int endX   = 286;

	void Start()
	{
		if(!GlobalTools.GotoInitDate())
			return;

		CancelInvoke ();
		InvokeRepeating ("showInfoText",3f,3f);
		showInfoText ();

		

		PreLoad();

		if (GlobalTools.isBanshu) {
			logo.mainTexture=Res.getLogin("logo");
		}

	}//end fun

	private void showInfoText()
	{
		showInfoTxt.text = getNewText ();
	}

	private string getNewText()
	{
		if (Res.hasCache && Cache.LoadingTipsList != null) {
			// The int Range excludes its upper bound, so Count lets the last tip be chosen.
			int rid=UnityEngine.Random.Range(0,Cache.LoadingTipsList.Count);
			loading_tips lt=(loading_tips)Cache.LoadingTipsList[rid];
			// A null entry shows a formatted text with its index instead.
			if(lt==null){
				return string.Format(Manager.Language.GetString("PreLoading.count",string.Empty),rid);
			}else{
				return lt.msg;
			}
		} else {
			return string.Empty;
		}
	}


	void Update()
	{
	}
	
	private void PreLoad()
	{
		line.fillAmount = 0;
		op= SceneManager.LoadSceneAsync (GlobalTools.NextStage);
		op.allowSceneActivation = false;
		InvokeRepeating ("checkLoadScene", 0.001f, 0.001f);
	}

	private void checkLoadScene()
	{
		// While activation is held, Unity's progress stops at 0.9, so anything from 0.9 up counts
		// as 100.
		if (op.progress < 0.9f) {
			nowPercent=(int)(op.progress*100f);

		} else {
			nowPercent=100;
		}

		// The shown value rises by one per call and never jumps: at progress 0.45 it climbs one
		// step per call up to 45.
		if(nowPercent>showPercent){
			showPercent++;
		}
		
		SetLoadingPercentage (showPercent);
		
		if (showPercent >= 100) {
			op.allowSceneActivation = true;
		}
	}

	private void SetLoadingPercentage(int progress)
	{
		// 572 is endX minus startX, so 50 percent puts the ball at x 0.
		float pValue=(progress/100f)*572;
		lightBall.transform.localPosition =new Vector3(startX+pValue, lightBall.transform.localPosition.y);
		line.fillAmount = progress / 100f;
		perTxt.text =  "" + progress + " %";
	}

}//end class
