/*
 * Holds a gift list as raw JSON entries, with no parsing here.
 */
using LitJson;
using UnityEngine;

public class LevelGiftData : BaseData
{
    public LevelGiftData()
    {
    }

    public JsonData[] list { get; set; }
}
