/*
 * Builds the Index scene's object tree: a UI Root holding the GameMain controller, its main-screen
 * pieces, and every panel GameMain can open. Each builder below adds its panel under the root
 * through the building blocks in Scenes (Child, Add, Label, Sprite, List, ItemBox), starts it
 * hidden, fills the fields its script reads, and returns it. Child reuses a child that already
 * exists at a path, so a nested path such as "limitSign/limitTxt" lands inside the object made
 * earlier under that name. Index then wires the returned panels into GameMain's fields and its
 * panels array.
 */
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using UnityEngine;

/// <summary>
/// The Index scene: the main screen's controller and its panels, all hidden until opened.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Registered as the Index scene's builder, so the engine runs it on each load of that scene
	/// and the tree is built anew each time. IndexPanel and GuideManager start active. DiamondShow,
	/// the guide arrow and the four plain panels are created inactive by passing false.
	/// </summary>
	static void Index()
	{
		GameObject root = new GameObject("UI Root");
		GameMain main = Add<GameMain>(root, "GameMain");
		main.diamond = Add<DiamondShow>(root, "DiamondShow", false);
		main.diamond.numTxt = Label(main.diamond.gameObject, "numTxt");
		main.diamond.icon = Sprite(main.diamond.gameObject, "icon");
		main.gameGuide = Add<GuideManager>(root, "GuideManager");
		main.gameGuide.arrow = Child(main.gameGuide.gameObject, "arrow", false);
		main.indexPanel = Child(root, "IndexPanel");
		main.cardPanel = Child(root, "CardPanel", false);
		main.majorPanel = Child(root, "MajorPanel", false);
		main.bbsPanel = Child(root, "BBSPanel", false);
		main.bagPanel = Child(root, "BagPanel", false);
		// The lucky share panel is built once here, and the same object is stored in its own field
		// and reused inside panels below, so both references point at one object.
		main.luckySharePanel = LuckySharePanel(root).gameObject;
		// panels holds sixteen objects: twelve from the builders (the lucky share one reused from
		// above) and the four plain panels made earlier. The builder calls run here, in this
		// order, each adding its panel under root.
		main.panels = new GameObject[] {
			MallPanel(root).gameObject, FortuneCatPanel(root).gameObject, InputKeyPanel(root).gameObject, main.luckySharePanel,
			ShareTipPanel(root).gameObject, WowSeasonPanel(root).gameObject, FormationPanel(root).gameObject,
			NewFormationPanel(root).gameObject, HeroAwakeList(root).gameObject, HeroEvolutionPanel(root).gameObject,
			FightPanel(root).gameObject, MazeMonsterPanel(root).gameObject,
			main.cardPanel, main.majorPanel, main.bbsPanel, main.bagPanel
		};
	}

	/// <summary>
	/// Builds the hidden mall panel: a back button, four tab buttons, a scroll list whose template
	/// row is built here, and a hidden detail popup with labels, buttons and icons.
	/// </summary>
	static MallPanel MallPanel(GameObject root)
	{
		MallPanel mall = Add<MallPanel>(root, "MallPanel", false);
		GameObject go = mall.gameObject;
		mall.backBtn = Child(go, "backBtn");
		GameObject[] tabs = new GameObject[4];
		// All four tabs get toggle group 1 and only the first starts checked: i=0 gives value
		// true, i=1 to 3 give false. The array keeps them in order for the btn1 to btn4 fields.
		for (int i = 0; i < 4; i++) {
			tabs[i] = Child(go, "btn" + (i + 1));
			UIToggle toggle = tabs[i].AddComponent<UIToggle>();
			toggle.group = 1;
			toggle.value = i == 0;
		}
		mall.btn1 = tabs[0];
		mall.btn2 = tabs[1];
		mall.btn3 = tabs[2];
		mall.btn4 = tabs[3];
		mall.list = List<MallScrollView>(go, "list");
		// The row template is made under the list object and handed to the list as its itemObject
		// below.
		MallScrollItem item = Add<MallScrollItem>(mall.list.gameObject, "item");
		GameObject row = item.gameObject;
		item.newIcon = Sprite(row, "newIcon");
		item.box = Sprite(row, "box");
		item.icon = Sprite(row, "icon");
		item.limitSign = Child(row, "limitSign", false);
		item.zuan1 = Child(row, "zuan1");
		item.rmb = Child(row, "rmb");
		item.useBtn = Button(row, "useBtn").gameObject;
		item.sellBtn = Child(row, "sellBtn");
		item.nameTxt = Label(row, "nameTxt");
		item.descTxt = Label(row, "descTxt");
		item.prizeTxt = Label(row, "prizeTxt");
		// limitSign was created inactive above, and Child finds that existing object, so this
		// label is made inside it and is hidden with it.
		item.limitTxt = Label(row, "limitSign/limitTxt");
		mall.list.itemObject = row;
		// The chained assignment stores the popup in mall.detailPanel. Its object is kept as d for
		// the field wiring that follows.
		MallDetailPanel detail = mall.detailPanel = Add<MallDetailPanel>(go, "MallDetailPanel", false);
		GameObject d = detail.gameObject;
		detail.titleTxt = Label(d, "titleTxt");
		detail.contentTxt = Label(d, "contentTxt");
		detail.countTxt = Label(d, "countTxt");
		detail.costTxt = Label(d, "costTxt");
		detail.limitTxt = Label(d, "limitTxt");
		detail.okBtn = Button(d, "okBtn");
		detail.cancelBtn = Button(d, "cancelBtn");
		detail.redBtn = Button(d, "redBtn");
		detail.addBtn = Button(d, "addBtn");
		detail.closeBtn = Child(d, "closeBtn");
		detail.box = Sprite(d, "box");
		detail.icon = Sprite(d, "icon");
		detail.newIcon = Sprite(d, "newIcon");
		return mall;
	}

	/// <summary>
	/// Builds the hidden fortune cat panel: sprite animations, a collider object, a hidden level-up
	/// popup and the labels it fills.
	/// </summary>
	static FortuneCatPanel FortuneCatPanel(GameObject root)
	{
		FortuneCatPanel cat = Add<FortuneCatPanel>(root, "FortuneCatPanel", false);
		GameObject go = cat.gameObject;
		// These labels get no field; Labels only makes sure they exist at their paths.
		Labels(go, "Sprite/Sprite/describeTxt", "ModulartitleTxt", "clickTxt", "di/currentTxt", "di/afterTxt");
		cat.hanf1 = Add<UISpriteAnimation>(go, "hanf1");
		cat.hanf2 = Add<UISpriteAnimation>(go, "hanf2");
		// dagu is made as an object carrying a BoxCollider, and only its GameObject is stored.
		cat.dagu = Add<BoxCollider>(go, "dagu").gameObject;
		cat.mao = Child(go, "mao");
		cat.tips = Child(go, "tips");
		cat.tipBtn = Child(go, "tipBtn");
		cat.zuan = Child(go, "zuan");
		cat.lineBar = Sprite(go, "lineBar");
		cat.levelUpPanel = Add<CatLevelUpPanel>(go, "CatLevelUpPanel", false);
		cat.levelUpPanel.levelTxt = Label(cat.levelUpPanel.gameObject, "levelTxt");
		cat.levelUpPanel.numTxt = Label(cat.levelUpPanel.gameObject, "numTxt");
		cat.levelTxt = Label(go, "levelTxt");
		cat.freeTxt = Label(go, "freeTxt");
		cat.nowTxt = Label(go, "di/nowTxt");
		cat.nextTxt = Label(go, "di/nextTxt");
		// showTxt is the one label of this panel created inactive.
		cat.showTxt = Add<UILabel>(go, "showTxt", false);
		return cat;
	}

	/// <summary>
	/// Builds the hidden key input panel: two text inputs, copy and key buttons, and six item boxes
	/// under grid.
	/// </summary>
	static InputKeyPanel InputKeyPanel(GameObject root)
	{
		InputKeyPanel panel = Add<InputKeyPanel>(root, "InputKeyPanel", false);
		GameObject go = panel.gameObject;
		panel.cdkeyTxt = Add<UIInput>(go, "cdkeyTxt");
		panel.copyBtn = Button(go, "copyBtn");
		panel.keyBtn = Button(go, "keyBtn");
		Labels(go, "copyBtn/txt", "keyBtn/txt");
		panel.grid = Add<UIGrid>(go, "grid");
		ItemBox[] items = new ItemBox[6];
		// Each slot is a full ItemBox with box, icon and countTxt. For example, i=0 makes
		// grid/item1, which goes into item1.
		for (int i = 0; i < 6; i++) {
			items[i] = ItemBox(go, "grid/item" + (i + 1));
		}
		panel.item1 = items[0];
		panel.item2 = items[1];
		panel.item3 = items[2];
		panel.item4 = items[3];
		panel.item5 = items[4];
		panel.item6 = items[5];
		panel.keyTxt = Add<UIInput>(go, "keyTxt");
		panel.descTxt = Label(go, "descTxt");
		panel.getTxt = Label(go, "getTxt");
		return panel;
	}

	/// <summary>
	/// Builds the hidden lucky share panel. A ShareSDK component goes on the panel object itself,
	/// and its buttons and labels are created without being stored in fields.
	/// </summary>
	static LuckySharePanel LuckySharePanel(GameObject root)
	{
		LuckySharePanel panel = Add<LuckySharePanel>(root, "LuckySharePanel", false);
		GameObject go = panel.gameObject;
		go.AddComponent<ShareSDK>();
		Child(go, "smallCloseBtn");
		Child(go, "weChatBtn");
		Child(go, "appBtn");
		Labels(go, "descTxt1", "descTxt2", "descTxt3", "descTxt3/numTxt");
		return panel;
	}

	/// <summary>
	/// Like the lucky share panel, with its own ShareSDK component. It also stores a
	/// GameUISharePopUp, added to the same object, in panel.share.
	/// </summary>
	static ShareTipPanel ShareTipPanel(GameObject root)
	{
		ShareTipPanel panel = Add<ShareTipPanel>(root, "ShareTipPanel", false);
		GameObject go = panel.gameObject;
		go.AddComponent<ShareSDK>();
		Child(go, "okBtn");
		Child(go, "closeBtn");
		Labels(go, "numTxt", "dayTxt", "Label1");
		panel.share = go.AddComponent<GameUISharePopUp>();
		return panel;
	}

	/// <summary>
	/// Builds the hidden season panel. Its buttons, labels and six rank rows are created only by
	/// path, and no field of the panel is wired.
	/// </summary>
	static WowSeasonPanel WowSeasonPanel(GameObject root)
	{
		WowSeasonPanel panel = Add<WowSeasonPanel>(root, "WowSeasonPanel", false);
		GameObject go = panel.gameObject;
		Child(go, "bg/detBtn");
		Child(go, "bg2/returnBtn");
		Labels(go, "bg/excal/excalTxt", "titleTxt", "balanceTimeTxt", "awardTimeTxt", "tipTxt", "bg2/Scroll View/MsgTxt");
		// Each rank row gets an image, three labels and three item boxes under Grid. For example,
		// i=2 makes bg/from/Sprite2/rank2Obj and its ItemBox1 to ItemBox3.
		for (int i = 1; i <= 6; i++) {
			GameObject rank = Child(go, "bg/from/Sprite" + i + "/rank" + i + "Obj");
			Sprite(rank, "rankImg");
			Labels(rank, "rankLabel", "unionName", "grade");
			for (int j = 1; j <= 3; j++) {
				// Each box is built active so its children can be added, then hidden as a whole.
				ItemBox(rank, "Grid/ItemBox" + j).gameObject.SetActive(false);
			}
		}
		return panel;
	}

	/// <summary>
	/// Builds the hidden formation panel: a hero scroll list, a fire-out popup, two buttons and
	/// eleven formation slots.
	/// </summary>
	static FormationPanel FormationPanel(GameObject root)
	{
		FormationPanel panel = Add<FormationPanel>(root, "FormationPanel", false);
		GameObject go = panel.gameObject;
		panel.scroll = List<HeroFormationList>(go, "scroll");
		// The list's template is a HeroUpItem created inactive.
		panel.scroll.itemObject = HeroUpItem(panel.scroll.gameObject, "item", false).gameObject;
		panel.fireOutPanel = FireOutPanel(go);
		panel.recuitBtn = Child(go, "recuitBtn");
		panel.fireOutBtn = Child(go, "fireOutBtn");
		// Each of the eleven slots under fbg gets a drag child carrying FormationDragItem.
		for (int i = 1; i <= 11; i++) {
			HeroUpItem slot = HeroUpItem(go, "fbg/FormationItem" + i);
			Add<FormationDragItem>(slot.gameObject, "drag");
		}
		return panel;
	}

	/// <summary>
	/// Builds the hidden newer formation panel: side buttons, a hero list, a fire-out popup, a
	/// skill box and grid, guide arrows, a battle result popup, labels and fifteen slots.
	/// </summary>
	static NewFormationPanel NewFormationPanel(GameObject root)
	{
		NewFormationPanel panel = Add<NewFormationPanel>(root, "NewFormationPanel", false);
		GameObject go = panel.gameObject;
		panel.infoBtn = Child(go, "infoBtn");
		panel.sayBtn = Child(go, "sayBtn");
		panel.majorBtn = Child(go, "majorBtn");
		panel.commentBtn = Child(go, "commentBtn");
		panel.bagBtn = Child(go, "bagBtn");
		Label(go, "bagBtn/descTxt");
		panel.bagNumTxt = Label(go, "bagBtn/bagNumTxt");
		panel.scroll = List<HeroNewFormationList>(go, "scroll");
		panel.scroll.itemObject = HeroUpItem(panel.scroll.gameObject, "item", false).gameObject;
		panel.fireOutPanel = FireOutPanel(go);
		// majorBtn already exists from above, so Child walks into it and majorTip becomes its
		// child.
		panel.majorTip = Add<TipSign>(go, "majorBtn/majorTip");
		panel.majorTip.numTxt = Label(panel.majorTip.gameObject, "numTxt");
		panel.majorSign = Sprite(go, "majorSign");
		panel.skillBox = Add<SkillBox>(go, "skillBox", false);
		panel.skillBox.box = Sprite(panel.skillBox.gameObject, "box");
		panel.skillBox.icon = Sprite(panel.skillBox.gameObject, "icon");
		panel.skillBox.select = Child(panel.skillBox.gameObject, "select");
		panel.skillBox.black = Child(panel.skillBox.gameObject, "black");
		panel.skillGrid = Add<UIGrid>(go, "skillGrid");
		panel.guideArrow1 = Child(go, "guideArrow1", false);
		panel.guideArrow2 = Child(go, "guideArrow2", false);
		panel.collectBattleResultPanel = Add<CollectBattleResultPanel>(go, "CollectBattleResultPanel", false);
		panel.collectBattleResultPanel.descTxt = Label(panel.collectBattleResultPanel.gameObject, "descTxt");
		panel.heroNameTxt = Label(go, "heroNameTxt");
		panel.onlineTxt = Label(go, "onlineTxt");
		panel.fightTxt = Label(go, "fightTxt");
		panel.skillNameTxt = Label(go, "skillNameTxt");
		panel.skillTxt = Label(go, "skillTxt");
		// All fifteen slots under bg are HeroUpItems, but only the first eleven get a drag child.
		// Slots 12 to 15 have none.
		for (int i = 1; i <= 15; i++) {
			HeroUpItem slot = HeroUpItem(go, "bg/FormationItem" + i);
			if (i <= 11) {
				Add<FormationDragItem>(slot.gameObject, "drag");
			}
		}
		return panel;
	}

	/// <summary>
	/// Builds the hidden hero list panel with three sub-panels. Add creates each sub-panel active,
	/// and NameTxt then hides it while wiring its nameTxt.
	/// </summary>
	static HeroAwakeList HeroAwakeList(GameObject root)
	{
		HeroAwakeList panel = Add<HeroAwakeList>(root, "HeroAwakeList", false);
		GameObject go = panel.gameObject;
		panel.heroList = List<HeroScrollView>(go, "heroList");
		// The row template is created inactive. Its buttons and labels get no fields, and the row
		// itself becomes the list's itemObject.
		GameObject row = Child(panel.heroList.gameObject, "item", false);
		Labels(row, "nameTxt", "cpiTxt");
		Child(row, "wakeBtn");
		Child(row, "upgradeBtn");
		Child(row, "expBtn");
		panel.heroList.itemObject = row;
		panel.popupList = Child(go, "popupList");
		Child(panel.popupList, "qualityType/selectBtn2");
		Child(panel.popupList, "qualityType/black", false);
		Label(panel.popupList, "qualityType/typeName");
		// The filter grid starts hidden. Its two entries are created inside it and given fixed
		// text right away.
		Child(panel.popupList, "qualityType/Grid", false);
		Label(panel.popupList, "qualityType/Grid/selectListBtn100/txt").text = "All";
		Label(panel.popupList, "qualityType/Grid/selectListBtn101/txt").text = "Earth";
		panel.countTxt = Label(go, "countTxt");
		panel.heroWakePanel = Add<HeroWakePanel>(go, "HeroWakePanel");
		panel.heroWakePanel.nameTxt = NameTxt(panel.heroWakePanel);
		panel.heroUpgradePanel = Add<HeroUpgradePanel>(go, "HeroUpgradePanel");
		panel.heroUpgradePanel.nameTxt = NameTxt(panel.heroUpgradePanel);
		panel.expPanel = Add<ExpUsePanel>(go, "ExpUsePanel");
		panel.expPanel.nameTxt = NameTxt(panel.expPanel);
		return panel;
	}

	/// <summary>
	/// Builds the hidden evolution panel: two lower hero sections, an item box, an ok button, a
	/// success popup hidden through NameTxt, and fifteen hero cells.
	/// </summary>
	static HeroEvolutionPanel HeroEvolutionPanel(GameObject root)
	{
		HeroEvolutionPanel panel = Add<HeroEvolutionPanel>(root, "HeroEvolutionPanel", false);
		GameObject go = panel.gameObject;
		panel.down1 = EvolutionDown(go, "down1");
		panel.down2 = EvolutionDown(go, "down2");
		panel.fullSign = Child(go, "fullSign", false);
		panel.item = ItemBox(go, "item");
		panel.okBtn = Button(go, "okBtn");
		Labels(go, "okBtn/Label", "hbg/bgDown/txt");
		panel.success = Add<HeroWakeSuccessPanel>(go, "HeroWakeSuccessPanel");
		panel.success.nameTxt = NameTxt(panel.success);
		panel.descTxt = Label(go, "descTxt");
		panel.costTxt = Label(go, "costTxt");
		for (int i = 1; i <= 15; i++) {
			// Each cell is a HeroEvolutionItem under hbg. It gets a UISprite on itself before its
			// child sprites, labels and markers are wired.
			HeroEvolutionItem item = Add<HeroEvolutionItem>(go, "hbg/HeroEvolutionItem" + i);
			GameObject cell = item.gameObject;
			cell.AddComponent<UISprite>();
			item.major = Sprite(cell, "major");
			item.Avatar = Avatar<BaseAvatar>(cell, "Avatar");
			item.heroNameTxt = Label(cell, "heroNameTxt");
			item.cpiTxt = Label(cell, "cpiTxt");
			item.nameBg = Child(cell, "nameBg");
			item.red = Child(cell, "red");
			item.starBox = Child(cell, "starBox");
			item.star = Sprite(cell, "starBox/star");
			item.select = Sprite(cell, "select").gameObject;
			item.selectSign = Child(cell, "selectSign");
			item.con = Child(cell, "con");
			item.lockImg = Child(cell, "lockImg");
			item.ring = Sprite(cell, "ring");
			item.classSign = Sprite(cell, "classSign");
		}
		return panel;
	}

	/// <summary>
	/// Builds one lower hero section at path under parent, with its own UISprite, three name
	/// labels, an avatar, level and power labels, and a star box.
	/// </summary>
	static HeroEvolutionDown EvolutionDown(GameObject parent, string path)
	{
		HeroEvolutionDown down = Add<HeroEvolutionDown>(parent, path);
		GameObject go = down.gameObject;
		go.AddComponent<UISprite>();
		Labels(go, "nameBg/txt", "nameBg/txt1", "nameBg/txt2");
		down.Avatar = Avatar<BaseAvatar>(go, "Avatar");
		down.levelTxt = Label(go, "levelTxt");
		down.cpiTxt = Label(go, "cpiTxt");
		down.cpi1Txt = Label(go, "cpi1Txt");
		down.cpi2Txt = Label(go, "cpi2Txt");
		down.starBox = Child(go, "starBox");
		down.star = Sprite(go, "starBox/star");
		return down;
	}

	/// <summary>
	/// Builds the hidden fight panel. heroPrefab is loaded by the same key that Register maps to
	/// BattleAvatarPrefab.
	/// </summary>
	static FightPanel FightPanel(GameObject root)
	{
		FightPanel panel = Add<FightPanel>(root, "FightPanel", false);
		panel.heroPrefab = (GameObject)Resources.Load("fight/BattleAvatar");
		panel.testBtn = Child(panel.gameObject, "testBtn");
		return panel;
	}

	/// <summary>
	/// Builds the battle avatar prefab as a new root, since parent is null. Avatar supplies its
	/// model and face, then the shadow, a hidden skillLight sprite and hpTxt are added.
	/// </summary>
	static GameObject BattleAvatarPrefab()
	{
		SuperAvatar avatar = Avatar<SuperAvatar>(null, "BattleAvatar");
		avatar.shadow = Sprite(avatar.gameObject, "shadow");
		avatar.skillLight = Add<UISprite>(avatar.gameObject, "skillLight", false);
		avatar.hpTxt = Label(avatar.gameObject, "hpTxt");
		return avatar.gameObject;
	}

	/// <summary>
	/// Builds the hidden maze monster panel: a dialogue AvatarPanel with its two avatars, labels, a
	/// hero box and an ok button.
	/// </summary>
	static MazeMonsterPanel MazeMonsterPanel(GameObject root)
	{
		MazeMonsterPanel panel = Add<MazeMonsterPanel>(root, "MazeMonsterPanel", false);
		GameObject go = panel.gameObject;
		panel.avatarPanel = Add<AvatarPanel>(go, "AvatarPanel");
		panel.avatarPanel.avatar1 = Avatar<BaseAvatar>(panel.avatarPanel.gameObject, "avatar1");
		panel.avatarPanel.avatarRight = Avatar<BaseAvatar>(panel.avatarPanel.gameObject, "avatarRight");
		panel.talkTxt = Label(go, "talkTxt");
		panel.nameTxt = Label(go, "nameTxt");
		// okBtn/btnTxt creates okBtn as a plain object first. The Button call below finds that
		// object and adds the UIButton to it.
		panel.btnTxt = Label(go, "okBtn/btnTxt");
		panel.descTxt = Label(go, "descTxt");
		panel.hero = Add<HeroBox>(go, "HeroBox");
		panel.hero.box = Sprite(panel.hero.gameObject, "box");
		panel.hero.icon = Sprite(panel.hero.gameObject, "icon");
		panel.okBtn = Button(go, "okBtn");
		return panel;
	}
}
