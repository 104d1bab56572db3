/*
 * Tells whether the config cache instance exists, loads login textures from Resources, and sets
 * NGUI sprite names for item and skill icons, optionally resizing each sprite to its pixel size.
 */
using UnityEngine;

/// <summary>
/// 资源：配置缓存是否就绪，登录图，物品和技能图标
/// </summary>
public static class Res
{
	public static bool hasCache {
		// ResourceManager assigns this after every table has loaded.
		get { return CacheData.Instance != null; }
	}

	public static Texture getLogin(string name)
	{
		// A missing asset, or one that is not a Texture, gives null because the as cast does not
		// throw.
		return Resources.Load("login/" + name) as Texture;
	}

	public static void showItemIcon(UISprite sprite, string icon, bool pixelPerfect)
	{
		sprite.spriteName = icon;
		if (pixelPerfect) {
			sprite.MakePixelPerfect();
		}
	}

	public static void showItemIcon(UISprite sprite, ItemInfo item, bool pixelPerfect)
	{
		showItemIcon(sprite, item.baseInfo.icon, pixelPerfect);
	}

	public static void showSkillIcon(UISprite sprite, string icon, bool pixelPerfect)
	{
		// Skill icon "12" becomes sprite "skill12" in the same atlas as the items.
		showItemIcon(sprite, "skill" + icon, pixelPerfect);
	}
}
