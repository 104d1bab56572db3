/// <summary>
/// Equipment data that adds only the majorTip count to BaseData.
/// </summary>
public class EquipData : BaseData
{
	//装备提示数量
	public int majorTip;
}
