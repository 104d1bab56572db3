/*
 * Registers the game's scenes and prefabs with the engine by name, each as a delegate that builds
 * its objects when asked. It also supplies the path-based building blocks used by every builder,
 * including the Index scene's. Child walks a slash-separated path, reusing children that exist and
 * creating the missing ones. Because of that, Add and its shortcuts return the existing component
 * when the same path is asked for twice. Login wires LoginMain and the server panels, and the
 * notice, create and waiting panels are built as prefabs.
 */
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

/// <summary>
/// The scenes and prefabs of the game, built the way the editor would: the objects, the components and the
/// wired fields that the scripts look up.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		// The first stage holds only a Start object carrying GameStart.
		Engine.RegisterScene(GlobalTools.FirstStage, () => new GameObject("Start").AddComponent<GameStart>());
		Engine.RegisterScene("Login", Login);
		Engine.RegisterScene("PreLoading", PreLoadingScene);
		Engine.RegisterScene("Index", Index);
		Engine.RegisterScene("Debug", () => new GameObject("Debug"));
		// Prefabs are registered under these exact key strings, so a load must use the same
		// spelling to find them.
		Engine.RegisterPrefab("panles/NoticePanel", NoticePanelPrefab);
		Engine.RegisterPrefab("panles/CreatePanel", CreatePanelPrefab);
		Engine.RegisterPrefab("panles/WaitingPanel", WaitingPanelPrefab);
		Engine.RegisterPrefab("fight/BattleAvatar", BattleAvatarPrefab);
	}

	// ---- building blocks ----

	/// <summary>The object at path under parent (a new root when parent is null), created where missing.</summary>
	public static GameObject Child(GameObject parent, string path, bool active = true)
	{
		// With a null parent the first segment becomes a new root and the rest hang under it.
		// Child(null, "UI Root/PreLoading") makes both objects, and each such call makes a new
		// root even when one with that name exists.
		GameObject go = parent;
		foreach (string name in path.Split('/')) {
			Transform found = go == null ? null : go.transform.Find(name);
			if (found != null) {
				go = found.gameObject;
				continue;
			}
			GameObject child = new GameObject(name);
			if (go != null) {
				child.transform.parent = go.transform;
			}
			go = child;
		}
		// Only the last object of the path is hidden. Objects created along the way stay active,
		// and an object that already existed is hidden too.
		if (!active) {
			go.SetActive(false);
		}
		return go;
	}

	public static T Add<T>(GameObject parent, string path, bool active = true) where T : Component
	{
		GameObject go = Child(parent, path, active);
		// Reusing an existing T means repeated calls on one path never stack two components of
		// that type.
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string path) { return Add<UILabel>(parent, path); }

	public static UISprite Sprite(GameObject parent, string path) { return Add<UISprite>(parent, path); }

	public static UIButton Button(GameObject parent, string path) { return Add<UIButton>(parent, path); }

	/// <summary>
	/// Creates labels that get no field, so they exist at their paths.
	/// </summary>
	static void Labels(GameObject parent, params string[] paths)
	{
		foreach (string path in paths) {
			Label(parent, path);
		}
	}

	public static ItemBox ItemBox(GameObject parent, string path)
	{
		ItemBox box = Add<ItemBox>(parent, path);
		box.box = Sprite(box.gameObject, "box");
		box.icon = Sprite(box.gameObject, "icon");
		box.countTxt = Label(box.gameObject, "countTxt");
		return box;
	}

	/// <summary>The nameTxt label of a hidden hero panel.</summary>
	static UILabel NameTxt(Component panel)
	{
		// Hides the panel before adding its label, and it stays hidden afterwards.
		panel.gameObject.SetActive(false);
		return Label(panel.gameObject, "nameTxt");
	}

	/// <summary>
	/// Builds a hero slot with its major sprite, name and power labels, lock image, and a select
	/// marker that starts hidden.
	/// </summary>
	static HeroUpItem HeroUpItem(GameObject parent, string path, bool active = true)
	{
		HeroUpItem item = Add<HeroUpItem>(parent, path, active);
		GameObject go = item.gameObject;
		item.major = Sprite(go, "major");
		item.nameTxt = Label(go, "nameTxt");
		item.cpiTxt = Label(go, "cpiTxt");
		item.lockImg = Child(go, "lockImg");
		item.select = Child(go, "select", false);
		return item;
	}

	static T Avatar<T>(GameObject parent, string path) where T : BaseAvatar
	{
		T avatar = Add<T>(parent, path);
		avatar.model = Sprite(avatar.gameObject, "model");
		avatar.face = Sprite(avatar.gameObject, "face");
		return avatar;
	}

	/// <summary>
	/// Makes a scroll list: a UIScrollView added directly to the list object, and a UIGrid under
	/// its Grid child.
	/// </summary>
	static T List<T>(GameObject parent, string path) where T : DynamicScrollView
	{
		T list = Add<T>(parent, path);
		list.scroll = list.gameObject.AddComponent<UIScrollView>();
		list.grid = Add<UIGrid>(list.gameObject, "Grid");
		return list;
	}

	/// <summary>
	/// Builds a fire-out popup under parent, hidden through NameTxt, with ok and cancel buttons.
	/// </summary>
	static HeroFireOutPanel FireOutPanel(GameObject parent)
	{
		HeroFireOutPanel panel = Add<HeroFireOutPanel>(parent, "HeroFireOutPanel");
		panel.nameTxt = NameTxt(panel);
		panel.okBtn = Child(panel.gameObject, "okBtn");
		panel.cancelBtn = Child(panel.gameObject, "cancelBtn");
		return panel;
	}

	// ---- Login ----

	static void Login()
	{
		// Builds the login screen. The skip button is hidden once its label exists, and the movie
		// below keeps a reference to it.
		GameObject root = new GameObject("UI Root");
		UIButton skipBtn = Button(root, "skipBtn");
		Label(root, "skipBtn/Label");
		skipBtn.gameObject.SetActive(false);

		ServerSelectPanel select = Add<ServerSelectPanel>(root, "ServerSelectPanel");
		GameObject sel = select.gameObject;
		Labels(sel, "selectBtn/clickTxt", "movie/testBtn/Label", "reportBtn/Label");
		select.logo = Child(sel, "logo");
		select.selectBtn = Child(sel, "selectBtn");
		select.goBg = Child(sel, "goBg");
		select.lightObj = Child(sel, "lightObj");
		select.testBtn = Child(sel, "movie/testBtn");
		select.stateSp = Sprite(sel, "stateSp");
		select.reportBtn = Button(sel, "reportBtn");
		select.goBtn = Button(sel, "goBg/goBtn");
		select.areaNumTxt = Label(sel, "areaNumTxt");
		select.areaNameTxt = Label(sel, "areaNameTxt");

		// The server list panel starts hidden and holds two lists. The select panel reaches it
		// through serverList.
		ServerListPanel list = Add<ServerListPanel>(root, "ServerListPanel", false);
		Labels(list.gameObject, "bg/Sprite/recentloginTxt", "bg/Sprite/allserverTxt");
		list.smallCloseBtn = Child(list.gameObject, "smallCloseBtn");
		list.selfList = ServerList(list.gameObject, "selfList");
		list.allList = ServerList(list.gameObject, "allList");
		select.serverList = list;

		LoginMain login = Add<LoginMain>(root, "LoginMain");
		GameObject bg = Child(root, "bg");
		login.bg = bg;
		login.parent = Child(root, "panels").transform;
		login.debugObj = Child(bg, "debugObj");
		login.username = Add<UIInput>(bg, "debugObj/username");
		login.password = Add<UIInput>(bg, "debugObj/passwordTxt/password");
		Labels(bg, "debugObj/username/Label", "debugObj/passwordTxt/password/Label");
		login.debugBtn = Button(bg, "debugObj/debugBtn");
		login.outBtn = Button(bg, "outBtn");
		login.loginBtn = Button(bg, "loginBtn");
		login.testBtn = Button(bg, "testBtn");
		// LoginMain gets the select panel's report button, not a second button of its own.
		login.reportBtn = select.reportBtn;
		login.font = Add<UIFont>(root, "font");
		// The font is given a new dynamic Font.
		login.font.dynamicFont = new Font();
		login.movie = Add<MobileMovie>(root, "movie", false);
		login.movie.skipBtn = skipBtn;
		login.plane = Child(root, "plane", false);
		login.black = Child(root, "black");
		login.logo = Add<UITexture>(bg, "logo");
		login.logo2 = Add<UITexture>(bg, "logo2");
		login.loading = Add<UITexture>(root, "loading", false);
		login.banquanPanel = Add<BanquanPanel>(root, "BanquanPanel", false);
		Labels(login.banquanPanel.gameObject, "tip1", "tip2", "tip3");
		login.serverSelect = select;
		login.showInfo = Label(bg, "showInfo");
		login.versionTxt = Label(bg, "versionTxt");
		login.userTxt = Label(bg, "userTxt");
		login.showTxt = Label(bg, "showTxt");
		login.qqTxt = Label(bg, "qqTxt");
		login.testText = Label(bg, "testText");
		login.loadingTipTxt = Label(root, "loading/loadingTipTxt");
		login.tipTxt = Label(root, "loading/tipTxt");
	}

	static ServerList ServerList(GameObject parent, string path)
	{
		ServerList list = List<ServerList>(parent, path);
		ServerListItem item = Add<ServerListItem>(list.gameObject, "serverItem");
		item.stateSign = Sprite(item.gameObject, "stateSign");
		item.shortTxt = Label(item.gameObject, "shortTxt");
		item.nameTxt = Label(item.gameObject, "nameTxt");
		// Each list's serverItem is the UIDragScrollView added to its item template.
		list.serverItem = item.gameObject.AddComponent<UIDragScrollView>();
		return list;
	}

	static GameObject NoticePanelPrefab()
	{
		NoticePanel notice = Add<NoticePanel>(null, "NoticePanel");
		GameObject go = notice.gameObject;
		notice.closeBtn = Child(go, "closeBtn");
		notice.btnGrid = Add<UIGrid>(go, "btnGrid");
		notice.btnItem = Child(go, "btnItem");
		Label(notice.btnItem, "Animation/txt");
		Sprite(notice.btnItem, "descSp");
		notice.btnItem.AddComponent<UIToggle>().group = 9;
		notice.noticeItem = Add<NoticeScrollItem>(go, "noticeItem", false);
		notice.noticeItem.titleTxt = Label(notice.noticeItem.gameObject, "titleTxt");
		notice.noticeItem.showTxt = Label(notice.noticeItem.gameObject, "showTxt");
		return go;
	}

	static GameObject CreatePanelPrefab()
	{
		CreatePanel create = Add<CreatePanel>(null, "CreatePanel");
		create.nameInput = Add<UIInput>(create.gameObject, "nameInput");
		create.okBtn = Child(create.gameObject, "okBtn");
		return create.gameObject;
	}

	static GameObject WaitingPanelPrefab()
	{
		GameObject go = Add<WaitingPanel>(null, "WaitingPanel").gameObject;
		Labels(go, "numTxt", "stateTxt");
		return go;
	}

	// ---- PreLoading ----

	static void PreLoadingScene()
	{
		// With a null parent both UI Root and PreLoading are created new, and the component goes
		// on PreLoading.
		PreLoading loading = Add<PreLoading>(null, "UI Root/PreLoading");
		GameObject go = loading.gameObject;
		loading.showInfoTxt = Label(go, "showInfoTxt");
		loading.perTxt = Label(go, "perTxt");
		loading.logo = Add<UITexture>(go, "logo");
		loading.lightBall = Child(go, "lightBall");
		loading.line = Sprite(go, "line");
	}
}
