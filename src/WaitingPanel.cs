/*
 * Waiting screen: show displays the given count and a time derived from it, then adds animated
 * dots to the state text once a second.
 */
using UnityEngine;

public class WaitingPanel : BaseMonoBehaviour {

	private UILabel numTxt;

	private UILabel stateTxt;

	private int getCount;

	void Awake()
	{
		InitPanel ();
	}

	private void InitPanel()
	{
		numTxt = transform.FindChild ("numTxt").GetComponent<UILabel> ();
		stateTxt = transform.FindChild ("stateTxt").GetComponent<UILabel> ();
	}

	public void OnEnable()
	{
		
	}

	public void OnDisable()
	{
	}

	public void show(int val)
	{
		gameObject.SetActive (true);
		stateTxt.text = Manager.Language.GetString ("WaitingPanel.stateTxt", string.Empty);
		// timeFormat gets val/50, so 150 passes 3.
		numTxt.text =Manager.Language.GetString ("WaitingPanel.numTxt",val,StringUtil.timeFormat((float)val/50,false,false) );
		// Cancelling first keeps repeated show calls from stacking timers.
		CancelInvoke ();
		InvokeRepeating("showGetInfoTxt",1f,1f);
	}

	private void showGetInfoTxt()
	{
		// getCount runs 0, 1, 2, 3 and resets on 4, so 0 to 3 dots repeat; show does not reset it.
		if (getCount % 4 == 0) {
			getCount=0;
		}

		string newStr=Manager.Language.GetString("WaitingPanel.stateTxt",string.Empty);

		for(int i=0;i<getCount;i++){
			newStr+=".";
		}

		stateTxt.text=newStr;

		getCount++;
	}
}
