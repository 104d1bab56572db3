/// <summary>
/// 配置表的一行
/// </summary>
public class fb_chapter
{
}
