/*
 * Downloads each table listed by CacheData.Tables in turn, creates the field's type by reflection,
 * calls its load method with the JSON text and stores it on a new CacheData. The cache is
 * published as CacheData.Instance only after the last table has loaded.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace ResMgr
{
	/// <summary>
	/// 从GlobalTools.CacheUrl逐个下载CacheData的配置表(表名.json)，tipTxt显示进度
	/// </summary>
	public class ResourceManager : UnitySingleton<ResourceManager>
	{
		public void syncCache(UILabel tipTxt, Action<int> onProgress)
		{
			StartCoroutine(sync(tipTxt, onProgress));
		}

		private IEnumerator sync(UILabel tipTxt, Action<int> onProgress)
		{
			CacheData cache = new CacheData();
			FieldInfo[] tables = CacheData.Tables;
			for (int i = 0; i < tables.Length; i++) {
				WWW w = new WWW(GlobalTools.CacheUrl + tables[i].Name + ".json");
				while (!w.isDone) {
					yield return null;
				}
				if (w.error != null) {
					tipTxt.text = w.error;
					// A failed download shows the error and stops without publishing the cache or
					// reporting 100.
					yield break;
				}
				object table = Activator.CreateInstance(tables[i].FieldType);
				tables[i].FieldType.GetMethod("load").Invoke(table, new object[] { w.text });
				tables[i].SetValue(cache, table);
				w.Dispose();
				// Progress stays below 100 until the cache is published; for example, 3 of 4
				// tables gives 297 / 4 = 74.
				int progress = (i + 1) * 99 / tables.Length;
				tipTxt.text = progress + "%";
				onProgress(progress);
			}
			CacheData.Instance = cache;
			tipTxt.text = "100%";
			onProgress(100);
		}
	}
}
