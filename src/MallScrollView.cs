/*
 * Creates MallScrollItem rows from the itemObject prefab and refreshes their limit badges. New
 * rows go under grid when one is assigned, otherwise under scroll.
 */
using UnityEngine;

public class MallScrollView : DynamicScrollView {

    public GameObject itemObject;

    public void Start() {
    }

    public void OnEnable() {
    }

    public GameObject addItem(mall info) {
        GameObject go;
        if (grid) {
            // The prefab must carry a MallScrollItem component, since the next steps fetch it and
            // call show.
            go = NGUITools.AddChild(grid.gameObject, itemObject);
        } else {
            go = NGUITools.AddChild(scroll.gameObject, itemObject);
        }


        MallScrollItem item = go.GetComponent<MallScrollItem>();
        item.show(info);

        return go;
    }

    public GameObject addItem(deposit info) {
        GameObject go;
        if (grid) {
            go = NGUITools.AddChild(grid.gameObject, itemObject);
        } else {
            go = NGUITools.AddChild(scroll.gameObject, itemObject);
        }


        MallScrollItem item = go.GetComponent<MallScrollItem>();
        item.show(info);

        return go;
    }

    /// <summary>
    /// Walks every current child, through DynamicScrollView's Length and getChild, and redraws its
    /// limit badge from the latest purchase counts.
    /// </summary>
    public void showLimit() {
        int count = Length();
        for (int i = 0; i < count; i++) {
            GameObject go = getChild(i);
            MallScrollItem item = go.GetComponent<MallScrollItem>();
            item.delayShow();
        }
    }
}
