/*
 * Keeps the player's heroes and rebuilds fightList and master after every change. initData
 * replaces the whole list, updateHeros adds or replaces heroes by pid and links each one to its
 * HeroList row, and delHeros removes heroes by pid. Each of these ends by refreshing the derived
 * fields and raising showList.
 */
using System.Collections;
using LitJson;

/// <summary>
/// 英雄列表，fightList按阵容位置索引，master为主角
/// </summary>
public class HeroData : BaseData
{
	public ArrayList heroList = new ArrayList();
	public Hashtable fightList = new Hashtable();
	public HeroInfo master;
	public int formationTip;

	public override void initData(JsonData msg)
	{
		heroList.Clear();
		updateHeros(msg["list"]);
		Init = true;
	}

	public void updateHeros(JsonData list)
	{
		for (int i = 0; i < list.Count; i++) {
			HeroInfo info = json2info<HeroInfo>(list[i]);
			info.baseInfo = (hero_info)Cache.HeroList[info.sysid];
			HeroInfo old = getHeroInfo(info.pid);
			if (old != null) {
				heroList[heroList.IndexOf(old)] = info;
			} else {
				heroList.Add(info);
			}
		}
		refresh();
	}

	public void delHeros(JsonData pids)
	{
		for (int i = 0; i < pids.Count; i++) {
			heroList.Remove(getHeroInfo((int)pids[i]));
		}
		refresh();
	}

	public HeroInfo getHeroInfo(int pid)
	{
		foreach (HeroInfo info in heroList) {
			if (info.pid == pid) {
				return info;
			}
		}
		return null;
	}

	private void refresh()
	{
		fightList.Clear();
		master = null;
		foreach (HeroInfo info in heroList) {
			if (info.pos > 0) {
				// Only pos above 0 counts; if two heroes share a pos, the later one in heroList
				// wins.
				fightList[info.pos] = info;
			}
			if (info.master == 1) {
				master = info;
			}
		}
		change("showList", heroList);
	}
}
