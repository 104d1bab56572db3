using UnityEngine;

/// <summary>
/// 资源：配置缓存是否就绪，登录图，物品和技能图标
/// </summary>
public static class Res
{
	public static bool hasCache {
		get { return CacheData.Instance != null; }
	}

	public static Texture getLogin(string name)
	{
		return Resources.Load("login/" + name) as Texture;
	}

	public static void showItemIcon(UISprite sprite, string icon, bool flag)
	{
		sprite.spriteName = icon;
		if (flag) {
			sprite.MakePixelPerfect();
		}
	}

	public static void showItemIcon(UISprite sprite, ItemInfo item, bool flag)
	{
		showItemIcon(sprite, item.baseInfo.icon, flag);
	}

	public static void showSkillIcon(UISprite sprite, string icon, bool flag)
	{
		showItemIcon(sprite, "skill" + icon, flag);
	}
}
