/// <summary>
/// 技能配置，desc里的{0}为当前等级和攻击力下的伤害
/// </summary>
public class Skill_info
{
	public string name { get; set; }
	public int icon { get; set; }
	public int appraise { get; set; }
	public string desc { get; set; }
	public int rate { get; set; }
	public int rate_up { get; set; }

	public string skillDesc(int level, int atk)
	{
		// Integer math: level 2, rate 100, rate_up 10 and atk 55 give 55 * 120 / 100 = 66, the
		// value placed at {0}.
		return string.Format(desc, atk * (rate + rate_up * level) / 100);
	}
}
