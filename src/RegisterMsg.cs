/// <summary>
/// 注册角色的创建
/// </summary>
public class RegisterMsg {

	/// <summary>
	/// 注册接口 必选
	/// </summary>
	public string userName = string.Empty;

	/// <summary>
	/// 角色名创建 必选
	/// </summary>
	public string roleName = string.Empty;
	/// <summary>
	/// 注册方式 必选
	/// 1 机器码 (此时username设置为设备号) 
	/// 2 设备UUID 
	/// 3 ios帐号密码注册 
	/// 4 android 原来的账号系统
	/// 默认为 1 机器码
	/// </summary>
	public int mode = 1;
}
