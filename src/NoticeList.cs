/*
 * Plain notice data: each NoticeList holds one entry's title, tag, content, version and integer
 * time; NoticeInfo holds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoticeList {
    public NoticeList() {
    }
    public String title { get; set; }
    public String tag { get; set; }
    public String content { get; set; }
    public String version { get; set; }
    public int time { get; set; }
}

public class NoticeInfo
{
    public List<NoticeList> list { get; set; }
}
