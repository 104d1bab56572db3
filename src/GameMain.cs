/*
 * Controls the main screen. Awake publishes it as BaseMonoBehaviour.main so other UI scripts can
 * open its panels. showIndexPanel hides every panel listed in panels before showing indexPanel, so
 * a panel missing from that array stays open.
 */
using UnityEngine;

/// <summary>
/// 主界面(Index场景)的控制器，面板之间的跳转
/// </summary>
public class GameMain : BaseMonoBehaviour
{
	public DiamondShow diamond;
	public GuideManager gameGuide;
	public GameObject indexPanel;
	public GameObject luckySharePanel;
	public GameObject cardPanel;
	public GameObject majorPanel;
	public GameObject bbsPanel;
	public GameObject bagPanel;
	//回到主界面时关闭的面板
	public GameObject[] panels;

	void Awake()
	{
		main = this;
	}

	public void showIndexPanel()
	{
		foreach (GameObject panel in panels) {
			panel.SetActive(false);
		}
		indexPanel.SetActive(true);
	}

	public void hideLuckySharePanel()
	{
		luckySharePanel.SetActive(false);
	}

	public void showCardPanel(HeroInfo info)
	{
		cardPanel.SetActive(true);
	}

	public void showMajorPanel()
	{
		majorPanel.SetActive(true);
	}

	public void showBBSPanel(hero_info info)
	{
		bbsPanel.SetActive(true);
	}

	public void showBagPanel()
	{
		bagPanel.SetActive(true);
	}
}
