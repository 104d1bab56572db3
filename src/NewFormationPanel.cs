/*
 * Drives the hero formation screen. It has fifteen slot items under bg/FormationItem1..15, a
 * scrolling bench of heroes whose pos is 0, and a detail area for the hero passed to
 * showSelectInfo. OnEnable wires every slot to this panel, fills the slots and the bench through
 * show and showHeroList, and subscribes to server replies and data bindings that OnDisable
 * removes. A reply to setting a hero (onUpBack) refreshes combat values in place. A sale reply or
 * a showList change rebuilds the whole bench. showSelectInfo builds the skill boxes and stores the
 * hero that the buttons and the skill text act on.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Reflection;
using LitJson;

public class NewFormationPanel : BaseMonoBehaviour
{
    public GameObject infoBtn, sayBtn, majorBtn, commentBtn,bagBtn;
    public HeroNewFormationList scroll;
    public HeroFireOutPanel fireOutPanel;
    public TipSign majorTip;
    public UISprite majorSign;
    public SkillBox skillBox;
    public UIGrid skillGrid;
    public GameObject guideArrow1, guideArrow2;
    /// <summary>
    /// Hero last passed to showSelectInfo; it is null until then, and while it is null the info,
    /// comment and fallback button clicks do nothing.
    /// </summary>
    private HeroInfo _selectInfo;
    /// <summary>
    /// Recommended range for getColor, read lazily from the hero_weapon_type_recommend setting;
    /// checkMin 0 means it is not loaded yet, so a configured minimum of 0 makes every call read
    /// the setting again.
    /// </summary>
    private int checkMin, checkMax;
    /// <summary>
    /// Bench item that guide step 106003 was bound to in showHeroList, kept so OnDisable can unbind
    /// it.
    /// </summary>
    private HeroUpItem _guideUp = null;
    /// <summary>
    /// Set by either guide callback; the next team update reply advances the guide once and clears
    /// it.
    /// </summary>
    private bool isGuide = false;
    public CollectBattleResultPanel collectBattleResultPanel;
    public UILabel heroNameTxt,onlineTxt,fightTxt,skillNameTxt,skillTxt,bagNumTxt;
    
    private UILabel bagDefaultTxt;
    public void Awake()
    {
        // descTxt must exist as a child of bagBtn, or this lookup chain throws during Awake.
        bagDefaultTxt = bagBtn.transform.FindChild("descTxt").GetComponent<UILabel>();
        bagDefaultTxt.text = Manager.Language.GetString("NewFormationPanel.bagDefaultTxt", string.Empty);
        // All five buttons share onClick, which tells them apart by comparing the sender with each
        // field.
        UIEventListener.Get(infoBtn).onClick = onClick;
        UIEventListener.Get(sayBtn).onClick = onClick;
        UIEventListener.Get(majorBtn).onClick = onClick;
        UIEventListener.Get(commentBtn).onClick = onClick;
        UIEventListener.Get(bagBtn.gameObject).onClick = onClick;
        TransformUtils.removeAllChilds(skillGrid.gameObject, false);

        // Guide steps 60002 and 150007 both arm isGuide, but only 60002 also shows the two arrows.
        BaseMonoBehaviour.main.gameGuide.bindFinish(60002, showGuide);
        BaseMonoBehaviour.main.gameGuide.bindFinish(150007, showGuide2);
    }
    private void showGuide2()
    {
        isGuide = true;
    }
    private void showGuide()
    {
        isGuide = true;
        guideArrow1.SetActive(true);
        guideArrow2.SetActive(true);
    }
    private void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == infoBtn)
        {
            if (_selectInfo != null)
            {
                BaseMonoBehaviour.main.showCardPanel(_selectInfo);
            }
        }
        else if (go == majorBtn)
        {
            majorTip.hide();
            // Clearing the stored count means the badge stays hidden the next time OnEnable calls
            // majorTip.show.
            Data.equip.majorTip = 0;
            BaseMonoBehaviour.main.showMajorPanel();
        }
        else if (go == commentBtn)
        {
            if (_selectInfo != null)
            {
                BaseMonoBehaviour.main.showBBSPanel(_selectInfo.baseInfo);
            }
        }
        else if(go == bagBtn)
        {
            BaseMonoBehaviour.main.showBagPanel();
        }
        else if(_selectInfo != null)
        {
            fireOutPanel.show(_selectInfo);
        }
    }
    public void OnEnable()
    {
        Data.hero.formationTip = 0;
        // All 15 slots are wired, even past fight_max; slot i gets true as its second argument
        // when i exceeds fight_max, so with fight_max 5 slots 6 to 15 get true.
        for (int i = 1; i <= 15; i++)
        {
            GameObject item = this.gameObject.transform.FindChild("bg/FormationItem" + i).gameObject;
            HeroUpItem up = item.GetComponent<HeroUpItem>();
            FormationDragItem drag = item.GetComponentInChildren<FormationDragItem>();
            if (drag)
            {
                drag.firePanel = fireOutPanel;
                drag.scroll = scroll;
                drag.formation = this;
            }
            up.formation = this;
            up.show(i, i > Data.role.fight_max);
        }
        show();
        showHeroList();
        // Callbacks and bindings are added only when a socket exists, matching the same check in
        // OnDisable so each add has a remove.
        if (Socket != null)
        {
            Socket.addCallBack(CMD.RoleTeam_sethero, onUpBack);
            Socket.addCallBack(CMD.RoleHero_sell, onSellBack);
            Data.role.bind("cpi", showFightTxt, true);
            Data.hero.bind("showList", onShowList, false);
            BaseMonoBehaviour.main.gameGuide.bind(majorBtn, 106005, Vector2.zero, GuideManager.Dir.UP, false);
            majorTip.show(Data.equip.majorTip, majorBtn.gameObject.activeSelf);
        }
    }
    public void OnDisable()
    {
        if (Socket != null)
        {
            Socket.removeCallBack(CMD.RoleTeam_sethero, onUpBack);
            Socket.removeCallBack(CMD.RoleHero_sell, onSellBack);
            Data.role.unbind("cpi", showFightTxt);
            // _guideUp is set only when showHeroList added at least one bench hero.
            if (_guideUp != null)
            {
                BaseMonoBehaviour.main.gameGuide.unbind(_guideUp.major.gameObject, 0);
                _guideUp = null;
            }
            Data.hero.unbind("showList", onShowList);
            BaseMonoBehaviour.main.gameGuide.unbind(majorBtn, 0);
        }
    }
    private void onShowList(object value)
    {
        showHeroList();
    }
    private void showFightTxt(object cpi)
    {
        // The bound cpi value is passed as the first format argument of the localised pattern.
        fightTxt.text = string.Format(Manager.Language.GetString("NewFormationPanel.fightTxt", string.Empty), cpi);
    }
    private void onSellBack(JsonData msg)
    {
        // A sale changes the bench, so it is rebuilt before the optional combo result is shown.
        showHeroList();
        // The combo key is optional in the reply; the result panel opens only when it is present
        // and non-empty.
        if (((IDictionary)msg["data"]).Contains("combo") && msg["data"]["combo"].Count != 0)
        {
            collectBattleResultPanel.show(msg["data"]["combo"]);
        }
    }
    private void onUpBack(JsonData msg)
    {
        // The guide advances only on the first team update after a guide callback armed isGuide.
        if (isGuide)
        {
            BaseMonoBehaviour.main.gameGuide.checkNext();
            guideArrow1.SetActive(false);
            guideArrow2.SetActive(false);
            isGuide = false;
        }
        // fightList has one entry per occupied slot, so with three heroes placed and fight_max 5
        // this reads 3/5.
        onlineTxt.text = Data.hero.fightList.Count + "/" + Data.role.fight_max;
        showHeroType();
        int fightMax = Data.role.fight_max;
        Hashtable fightList = Data.hero.fightList;
        // An empty formation returns here, which also skips the bench refresh below.
        if (fightList == null || fightList.Count == 0)
        {
            return;
        }
        for (int i = 1; i <= fightMax; i++)
        {
            GameObject go = this.gameObject.transform.FindChild("bg/FormationItem" + i).gameObject;
            HeroUpItem item = go.GetComponent<HeroUpItem>();
            HeroInfo info = null;
            // fightList is keyed by slot number, and a Hashtable returns null for an absent key,
            // so empty slots get a null info.
            if (fightList[i] != null)
            {
                info = (HeroInfo)fightList[i];
            }
            // Only the combat value is refreshed here, unlike show, which redraws the whole slot.
            item.showCpi(info);
        }
        ArrayList heros = Data.hero.heroList;
        if (heros == null || heros.Count == 0)
        {
            return;
        }
        // Sorting in place reorders the shared Data.hero.heroList, highest first (see
        // HeroCompare).
        heros.Sort(new HeroCompare());
        for (int i = heros.Count, j = 0; j < i; j++)
        {
            HeroInfo heroInfo = (HeroInfo)heros[j];
            // pos 0 marks a hero not placed in any slot; only these heroes are on the bench.
            if(heroInfo.pos == 0)
            {
                scroll.showCpi(heroInfo);
            }
        }
    }
    public void show()
    {
        int fightMax = Data.role.fight_max;
        showHeroType();
        onlineTxt.text = Data.hero.fightList.Count + "/" + fightMax;
        Hashtable fightList = Data.hero.fightList;
        if (fightList == null || fightList.Count == 0)
        {
            return;
        }
        for (int i = 1; i <= fightMax; i++)
        {
            GameObject go = this.gameObject.transform.FindChild("bg/FormationItem" + i).gameObject;
            HeroUpItem item = go.GetComponent<HeroUpItem>();
            HeroInfo info = null;
            if (fightList[i] != null)
            {
                info = (HeroInfo)fightList[i];
            }
            // Slots 1 to fight_max get true here; slots past fight_max keep the state that
            // OnEnable gave them.
            item.show(info, true);
        }
        // The hero-to-bag button is hidden at or above the hero_to_bag_level setting; below it the
        // button shows the bag count.
        setting_info set = (setting_info)Cache.SettingInfo["hero_to_bag_level"];
        if(Data.role.level >= Convert.ToInt32(set.value))
        {
            bagBtn.SetActive(false);
        }
        else
        {
            // Counts type 4 items in the bag and adds the NGUI green colour tag when the count is
            // above zero, so 3 becomes [00FF00]3.
            if(Data.bag.getItemByType(4).Count > 0)
            {
                bagNumTxt.text = "[00FF00]" + Data.bag.getItemByType(4).Count;
            }
            else
            {
                bagNumTxt.text = Data.bag.getItemByType(4).Count.ToString();
            }
        }
        
    }
    private void showHeroType()
    {
    }
    /// <summary>
    /// Formats the type name for major, then the value, then %. Values within checkMin..checkMax,
    /// or within 0.01 of zero, stay plain, and anything else is wrapped in the red [ff0000]..[-]
    /// tag. With a setting of 20,40, a value of 30 is plain and 55 is red.
    /// </summary>
    private string getColor(double type, int major)
    {
        if (checkMin == 0)
        {
            setting_info attr = (setting_info)Cache.SettingInfo["hero_weapon_type_recommend"];
            // The setting value must be two comma-separated integers, minimum first.
            string[] tmps = StringUtil.Split(attr.value, ",");
            checkMin = Convert.ToInt32(tmps[0]);
            checkMax = Convert.ToInt32(tmps[1]);
        }
        string str;
        string key = HeroConstants.getTypeStr(major);
        if (Math.Abs(type) < 0.01f || (type >= checkMin && type <= checkMax))
        {
            str = key + type + "%";
        }
        else 
        {
            str = "[ff0000]" + key + type + "%[-]";
        }
        return str;
    }
    public void showHeroList()
    {
        // Rebuilds from scratch: removeItems empties the bench, so scroll.Length counts only the
        // items added in this pass.
        scroll.removeItems();
        ArrayList heros = Data.hero.heroList;
        if (heros == null || heros.Count == 0)
        {
            return;
        }
        heros.Sort(new HeroCompare());
        for (int i = heros.Count, j = 0; j < i; j++)
        {
            HeroInfo heroInfo = (HeroInfo)heros[j];
            if (heroInfo.pos == 0)
            {
                GameObject go = scroll.addItem(heroInfo,this);
                HeroUpItem upItem = go.GetComponent<HeroUpItem>();
                // The first bench hero added becomes the target of guide step 106003 and is
                // remembered so OnDisable can unbind it.
                if (scroll.Length() == 1)
                {
                    _guideUp = upItem;
                    BaseMonoBehaviour.main.gameGuide.bind(_guideUp.major.gameObject, 106003, Vector2.zero, GuideManager.Dir.DOWN, true);
                }
            }
        }
        scroll.Reposition();
    }
    
    public void showSelectInfo(HeroInfo info)
    {
        _selectInfo = info;
        // isBanshu selects a different level prefix; in both branches the +upgrade part appears
        // only when upgrade_level is positive, giving for example name +2  Lv.30.
        if (!GlobalTools.isBanshu)
        {
            heroNameTxt.text = info.upgrade_level > 0 ?
            HeroConstants.getHeroName(info.name, info.quality) + " +" + info.upgrade_level + "  Lv." + info.level :
            HeroConstants.getHeroName(info.name, info.quality) + "  Lv." + info.level;
        }
        else 
        {
            heroNameTxt.text = info.upgrade_level > 0 ?
            HeroConstants.getHeroName(info.name, info.quality) + " +" + info.upgrade_level + "  等级." + info.level :
            HeroConstants.getHeroName(info.name, info.quality) + "  等级星." + info.level;
        }
        
        // The sprite name is type followed by the weapon type number, for example type3.
        majorSign.spriteName = "type" + info.baseInfo.weapon_type;
        // skill
        TransformUtils.removeAllChilds(skillGrid.gameObject, false);
        // Reads hero_skill_1 to hero_skill_8 from the base info by reflection; each property must
        // exist and hold an int, or GetValue or the cast throws.
        for (int i = 1; i <= 8; i++)
        {
            hero_info baseInfo = info.baseInfo;
            Type type = baseInfo.GetType();
            PropertyInfo propInfo = type.GetProperty("hero_skill_" + i);
            int skillID = (int)propInfo.GetValue(baseInfo, null);
            // Skills are read in order and the first 0 ends the list, so a 0 in hero_skill_3 hides
            // skills 4 to 8 even if they are set.
            if (skillID == 0)
            {
                break;
            }
            GameObject go = NGUITools.AddChild(skillGrid.gameObject, skillBox.gameObject);
            go.SetActive(true);
            SkillBox box = go.GetComponent<SkillBox>();
            // Skill i counts as open when i is at most open_skill, so open_skill 2 leaves skills 3
            // onward locked.
            bool open = i <= info.open_skill;
            box.show((Skill_info)Cache.SkillInfo[skillID],info.skill_level,info.atk, open);
            // The first skill is preselected, so the description area fills as soon as a hero is
            // chosen.
            if (i == 1)
            {
                showSkillInfo((Skill_info)Cache.SkillInfo[skillID], box);
            }
            UIEventListener.Get(box.gameObject).onClick = onSkillClick;
        }
        skillGrid.Reposition();
        commentBtn.SetActive(!(info.master == 1));
    }

    private void onSkillClick(GameObject go)
    {
        SkillBox box = go.GetComponent<SkillBox>();
        showSkillInfo(box.info, box);
        SoundUtils.PlaySFX(SoundUtils.effect.click);
    }
    private void showSkillInfo(Skill_info info, SkillBox box)
    {
        if (info != null)
        {
            // Uses _selectInfo's skill level and attack, so showSelectInfo must have run first.
            skillNameTxt.text = info.name + "Lv." + _selectInfo.skill_level;
            // A locked box gets an extra localised suffix after its name.
            skillNameTxt.text += box.isOpen ? string.Empty : Manager.Language.GetString("NewFormationPanel.skillNameTxt", string.Empty);
            skillTxt.text = info.skillDesc(_selectInfo.skill_level, _selectInfo.atk);
        }
        else
        {
            skillNameTxt.text = string.Empty;
            skillTxt.text = string.Empty;
        }
        // Clears the highlight on every box in the grid before marking the chosen one, so exactly
        // one box stays selected.
        for (int i = 0; i < skillGrid.transform.childCount; i++)
        {
            GameObject go = skillGrid.transform.GetChild(i).gameObject;
            SkillBox childBox = go.GetComponent<SkillBox>();
            childBox.select.SetActive(false);
        }
        box.select.SetActive(true);
    }
    /// <summary>
    /// Clears the selection marker on slots 1 to fight_max and on the bench.
    /// </summary>
    public void hideSelect()
    {
        int fightMax = Data.role.fight_max;
        for (int i = 1; i <= fightMax; i++)
        {
            GameObject go = this.gameObject.transform.FindChild("bg/FormationItem" + i).gameObject;
            HeroUpItem item = go.GetComponent<HeroUpItem>();
            item.hideSelect();
        }
        scroll.hideSelect();
    }

    /// <summary>
    /// The sort key is cpi*10 + quality, so a quality from 0 to 9 only breaks cpi ties: cpi 100
    /// with quality 5 gives 1005 and comes before cpi 100 with quality 3 at 1003.
    /// </summary>
    internal class HeroCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            // x and y are read swapped, which turns the ascending difference into a descending
            // sort.
            HeroInfo xheroInfo = (HeroInfo)y;
            HeroInfo yheroInfo = (HeroInfo)x;
            int xCpi = xheroInfo.cpi * 10;
            int yCpi = yheroInfo.cpi * 10;
            xCpi += xheroInfo.quality;
            yCpi += yheroInfo.quality;
            return xCpi - yCpi;
        }
    }
}
