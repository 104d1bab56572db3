/*
 * Holds one server-list entry and maps its open and status codes to a marker sprite name and a
 * display label.
 */
using System;

public class ServerInfo
{
    public String id { get; set; }
    public String pf { get; set; }
    public String open { get; set; }
    public String status { get; set; }
    public String pay_status { get; set; }
    public String title { get; set; }
    public String @short { get; set; }
    public String server { get; set; }
    public String pay { get; set; }
    public String tips { get; set; }
    public int time { get; set; }
    public String date { get; set; }

    /// <summary>
    /// Only open "2" uses status: "2" and "3" give markers, and any other status gives no marker.
    /// open "3" gives the maintenance marker, and every other open value returns an empty string.
    /// </summary>
    public static String getStatusIconStr(String status, String open)
    {
        String nameStr = "";
        if (open == "1")
        {
            //什么都不显示                
        }
        else if (open == "2")
        {
            switch (status)
            {
                case "1":
                        nameStr = "";
                    break;
                case "2":
                    nameStr = "newmark";
                    break;
                case "3":
                    nameStr = "hotmark";
                    break;
            }
        }
        else if (open == "3")
        {
            nameStr = "maintainmark";
        }

        return nameStr;

    }

    public static String getStatusStr(String status, String open, String date)
    {
        String label = "";

        if (open == "1")
        {
            //开放
            label = UnitySingleton<GameManager>.Instance.Language.GetString("LoginMain.str1", string.Empty);  //开放;
        }
        else if (open == "2")
        {
            //准备开
            String today = DateTime.Now.ToString("yyyy-MM-dd");
            // A server whose date equals today's local yyyy-MM-dd shows the "about to open" label
            // regardless of status.
            if (date == today)
            {
                label = UnitySingleton<GameManager>.Instance.Language.GetString("LoginMain.str2", string.Empty);  //即将开放
            }
            else
            {
                switch (status)
                {
                    case "1":
                        label = UnitySingleton<GameManager>.Instance.Language.GetString("LoginMain.str3", string.Empty);  //流畅
                        break;
                    case "2":
                        label = UnitySingleton<GameManager>.Instance.Language.GetString("LoginMain.str4", string.Empty);  //拥挤
                        break;
                    case "3":
                        label = UnitySingleton<GameManager>.Instance.Language.GetString("LoginMain.str5", string.Empty);  //繁忙
                        break;
                }
            }
        }
        else if (open == "3")
        {
            label = string.Empty;  //维护中
        }
        else if (open == "4")
        {
            // open "4" returns NGUI color markup directly; any unlisted open value returns an
            // empty label.
            return "[FFFF00] ❤[-]";
        }

        return label;

    }

}
