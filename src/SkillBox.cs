/*
 * Shows one skill icon with a quality frame and an optional locked overlay, and displays a tooltip
 * with the skill's coloured name and description while it is pressed.
 */
using UnityEngine;

public class SkillBox : BaseMonoBehaviour
{
    public UISprite box, icon;
    public GameObject select;
    public GameObject black;
    public Skill_info info;
    public bool isOpen;
    /// <summary>
    /// Level and attack stored by show, so the tooltip describes the skill with the caller's
    /// values.
    /// </summary>
    private int _level;
    private int _atk;
    // Use this for initialization
    void Awake()
    {
        UIEventListener.Get(this.gameObject).onPress = onPress;
    }
    private void onPress(GameObject go, bool state)
    {
        if (state)
        {
            // The tooltip reads info, which only the four-argument show sets.
            string str = ItemConstants.getColorNameByQuality(info.name, info.appraise) + "\n" + info.skillDesc(_level, _atk);
            UITooltip.Show(str);
        }
        else
        {
            UITooltip.Hide();
        }
    }
    public void show(Skill_info sinfo,int level,int atk, bool open)
    {
        info = sinfo;
        _level = level;
        _atk = atk;
        this.show(sinfo.icon + string.Empty, sinfo.appraise, open);
    }
    public void show(string skillStr, int quality, bool open)
    {
        isOpen = open;
        this.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        Res.showSkillIcon(icon, skillStr, false);
        // The frame sprite is named by the quality number, so quality 3 uses sprite 3.
        box.spriteName = quality + string.Empty;
        select.SetActive(false);
        // black is optional; when present it covers locked skills.
        if (black != null)
        {
            black.SetActive(!open);
        }
    }
    public void hide()
    {
        this.gameObject.SetActive(false);
    }
}
