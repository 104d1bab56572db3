/*
 * Lazily created singleton that holds a 512 by 512 ARGB32 texture. TakeSnapShot returns null
 * before init has run. DestroySelf clears the instance, so the next access creates a fresh object.
 */
using UnityEngine;

/// <summary>
/// 生成分享图：init准备截图，TakeSnapShot取得图片
/// </summary>
public class GUISharePic : MonoBehaviour
{
	private static GUISharePic instance;
	private Texture2D snapShot;

	public static GUISharePic Instance {
		get {
			if (instance == null) {
				instance = new GameObject("GUISharePic").AddComponent<GUISharePic>();
			}
			return instance;
		}
	}

	public void init()
	{
		snapShot = new Texture2D(512, 512, TextureFormat.ARGB32, false);
	}

	public Texture2D TakeSnapShot()
	{
		return snapShot;
	}

	public void DestroySelf()
	{
		Destroy(gameObject);
		instance = null;
	}
}
