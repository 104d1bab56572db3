/*
 * Builds a notice list by cloning a hidden template under a UITable; Reposition then lays the
 * table out and resets the scroll view.
 */
using UnityEngine;

public class NoticeScrollView : DynamicScrollView {

	public GameObject itemObject;

	public UITable table;

	public void Start()
	{
		itemObject.SetActive(false);
	}
		
	public void OnEnable()
	{
	}

	public GameObject addItem(NoticeInfo info)
	{
		GameObject prefab = itemObject;
		// The clone is neither activated nor filled here; the caller does both.
		GameObject childObj=NGUITools.AddChild(table.gameObject,prefab);
		NoticeScrollItem scrollitem = childObj.GetComponent<NoticeScrollItem> ();
		return childObj;
	}

	public void Reposition()
	{
		table.Reposition ();
		scroll.ResetPosition ();
	}

	public void removeItems()
	{
		TransformUtils.removeAllChilds (table.gameObject);
	}
}
