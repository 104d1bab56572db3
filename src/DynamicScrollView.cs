/*
 * Base for scroll lists. It keeps its rows as children of the grid, or of the scroll view when no
 * grid is set. Subclasses add rows through addChild and read them back by index; Reposition lays
 * out the grid and resets the scroll view.
 */
using UnityEngine;

/// <summary>
/// 列表：子项挂在grid下，没有grid时挂在scroll下
/// </summary>
public class DynamicScrollView : MonoBehaviour
{
	public UIGrid grid;
	public UIScrollView scroll;

	private Transform content {
		get { return grid ? grid.transform : scroll.transform; }
	}

	public void removeItems()
	{
		TransformUtils.removeAllChilds(content.gameObject);
	}

	public void Reposition()
	{
		if (grid) {
			grid.Reposition();
		}
		if (scroll) {
			scroll.ResetPosition();
		}
	}

	public int Length()
	{
		return content.childCount;
	}

	public GameObject getChild(int index)
	{
		return content.GetChild(index).gameObject;
	}

	protected GameObject addChild(GameObject prefab)
	{
		GameObject go = NGUITools.AddChild(content.gameObject, prefab);
		go.SetActive(true);
		return go;
	}
}
