/*
 * Holds each configuration table as a CacheWrap field on one shared instance, reached through the
 * static Instance property that BaseMonoBehaviour.Cache reads and replaces. Tables lists those
 * fields by reflection, so code can walk every table without a separate list. The two lookup
 * helpers read HeroUpgradeList and CpiDescList, so those tables must be loaded before the helpers
 * are called.
 */
using System.Collections;
using System.Linq;
using System.Reflection;

/// <summary>
/// 配置缓存，每个CacheWrap字段是一张表
/// </summary>
public class CacheData
{
	public static CacheData Instance { get; set; }

	public CacheWrap<error_code> ErrorCodeList;
	public CacheWrap<setting_info> SettingInfo;
	public CacheWrap<item_info> ItemList;
	public CacheWrap<hero_info> HeroList;
	public CacheWrap<hero_upgrade> HeroUpgradeList;
	public CacheWrap<hero_num> HeroNumList;
	public CacheWrap<Skill_info> SkillInfo;
	public CacheWrap<mall> MallList;
	public CacheWrap<deposit> DepositList;
	public CacheWrap<loading_tips> LoadingTipsList;
	public CacheWrap<act_neko> ActNekoList;
	public CacheWrap<act_neko_price> ActNekoPriceList;
	public CacheWrap<wow_season_rank_reward> wowseasonrankrewardList;
	public CacheWrap<wow_season_desc> wowseasondescList;
	public CacheWrap<wow_siege_rank_reward> WowSiegeRankReward;
	public CacheWrap<cpi_desc> CpiDescList;
	public CacheWrap<monster_info> MonsterInfoList;
	public CacheWrap<hero_awake_merge> HeroAwakeMergeList;
	public CacheWrap<league_war_city> LeagueWarCityList;
	public CacheWrap<fb_chapter> FbChapterList;
	public CacheWrap<main> mainList;

	/// <summary>
	/// Public static fields are filtered out, so only the per-instance CacheWrap fields count as
	/// tables.
	/// </summary>
	public static FieldInfo[] Tables {
		get { return typeof(CacheData).GetFields().Where(f => !f.IsStatic).ToArray(); }
	}

	/// <summary>
	/// 进化配置，key为"品质_等级"
	/// </summary>
	public hero_upgrade getUpgradeByQuality(int quality, int level)
	{
		// Quality 3 and level 10 look up the row "3_10"; a missing row gives null.
		return (hero_upgrade)HeroUpgradeList[quality + "_" + level];
	}

	/// <summary>
	/// 按对方战力占自己战力的百分比，取rate不超过它的最高一档的描述
	/// </summary>
	public string getDescByCpi(int selfCpi, int targetCpi)
	{
		// Long arithmetic keeps targetCpi * 100 from overflowing. For example, self 2000 and
		// target 1500 give 75, so with tiers 50 and 80 the tier 50 is picked. If selfCpi is 0 or
		// less, the highest tier wins, and if no tier is low enough the result is an empty string.
		long rate = selfCpi > 0 ? (long)targetCpi * 100 / selfCpi : long.MaxValue;
		cpi_desc best = null;
		foreach (DictionaryEntry entry in CpiDescList) {
			cpi_desc desc = (cpi_desc)entry.Value;
			if (desc.rate <= rate && (best == null || desc.rate > best.rate)) {
				best = desc;
			}
		}
		return best == null ? string.Empty : best.desc;
	}
}
