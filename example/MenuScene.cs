/*
 * The "MainMenu" scene as its scene file would hold it, and the singletons that the fight scene
 * holds too.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The analytics, sprite tool, music and notice builders are public because FightScene calls them
/// too, giving the fight the same objects under the same names; Create assembles the rest of the
/// menu and activates five roots at its end.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// The hero and skill ids, the same as FightScene's unit and skill ids; the sprite tool gets
	/// one blank sprite named after each.
	/// </summary>
	static readonly string[] _units = { "H0001", "H0002", "H0003" };
	static readonly string[] _skills = { "S0001", "S0002", "S0003", "S0004", "S0005", "S0006" };

	public static GameObject Analytics()
	{
		GameObject go = Build.Obj("GoogleAnalyticsV4");
		go.AddComponent<GoogleAnalyticsV4>();
		return go;
	}

	public static GameObject SpriteTool()
	{
		GameObject go = Build.Obj("TextureUISpriteTool");
		TextureUISpriteTool tool = go.AddComponent<TextureUISpriteTool>();
		tool.humanUnitIcons = Build.Sprites(_units);
		tool.supportSkillIcons = Build.Sprites(_skills);
		// Cost sprites in the order gold, food, smallGold; their index is their place in this
		// list.
		tool.costResourcesSprites = Build.Sprites("gold", "food", "smallGold");
		return go;
	}

	public static GameObject Music()
	{
		GameObject go = Build.Obj("MusicPlayList");
		// The Music child is created before the Voice child and the root itself has no
		// AudioSource, so the first AudioSource found below is Music's: songs[0] is the 60 second
		// menu_music and songs[1] fight_music.
		Build.Obj("Music", go).AddComponent<AudioSource>().clip = new AudioClip("menu_music", 60f);
		Build.Obj("Voice", go).AddComponent<AudioSource>();
		MusicPlayList music = go.AddComponent<MusicPlayList>();
		music.songs = new AudioClip[] { go.GetComponentsInChildren<AudioSource>(true)[0].clip, new AudioClip("fight_music", 60f) };
		// The "button" clip is the one each level button's ButtonSound names.
		music.voiceClipArray = Build.Clips("battle_begin", "button", "upgrade");
		return go;
	}

	public static GameObject Notices(GameObject parent)
	{
		GameObject go = Build.Obj("PopNoticeUIManager", parent);
		PopNoticeUIManager notices = go.AddComponent<PopNoticeUIManager>();
		GameObject pref = GameObject.CreatePrefab("NoticeText");
		// The Text is added before PopNoticeTextTool so that GetComponent finds it on the next
		// line.
		pref.AddComponent<Text>();
		pref.AddComponent<PopNoticeTextTool>().noticeText = pref.GetComponent<Text>();
		notices.noticeTextPref = pref;
		// The action notice starts hidden under the notice manager; its text and both buttons are
		// its children, so they show and hide with it.
		notices.actionNoticeObj = Build.Hidden("ActionNotice", go);
		notices.actionNoticeText = Build.Text("ActionNoticeText", notices.actionNoticeObj);
		Build.Button("ConfirmButton", notices.actionNoticeObj, notices.Confirm);
		Build.Button("CancelButton", notices.actionNoticeObj, notices.ClearAll);
		return go;
	}

	public static void Create()
	{
		GameObject canvas = Build.Obj("Canvas2D");
		canvas.layer = 5;
		Notices(canvas);

		SelectArmyManagerUI army = Build.Obj("SelectArmyManagerUI", canvas).AddComponent<SelectArmyManagerUI>();
		// The all-army list sits under a hidden AllArmy object, and ArmyButton is wired to
		// ShowAllArmyObj, while the selected army and skill lists stay visible.
		army.allArmyObj = Build.Hidden("AllArmy", army.gameObject);
		army.allArmyUIParent = Build.Obj("AllArmyList", army.allArmyObj);
		army.selectArmyUIParnet = Build.Obj("SelectArmyList", army.gameObject);
		army.selectSkillUIParnet = Build.Obj("SelectSkillList", army.gameObject);
		army.armyUIPref = GameObject.CreatePrefab("ArmyUI");
		ArmyUI armyUI = army.armyUIPref.AddComponent<ArmyUI>();
		// Each army entry prefab is its own icon: the Image is on the prefab root, and a click
		// there calls ArmyUI.OnClick.
		armyUI.icon = army.armyUIPref.AddComponent<Image>();
		army.armyUIPref.AddComponent<Button>().onClick.AddListener(armyUI.OnClick);
		Build.Button("ArmyButton", canvas, army.ShowAllArmyObj);

		MainMenuUI menu = Build.Obj("MainMenuUI", canvas).AddComponent<MainMenuUI>();
		GameObject top = menu.gameObject;
		menu.pingAddress = "127.0.0.1";
		menu.expBar = Build.Image("ExpBar", top);
		menu.lvText = Build.Text("LvText", top);
		menu.expText = Build.Text("ExpText", top);
		menu.goldText = Build.Text("GoldText", top);
		menu.foodText = Build.Text("FoodText", top);
		menu.noticeUnitObj = Build.Image("NoticeUnit", top, "notice").gameObject;
		menu.noticeSkillObj = Build.Image("NoticeSkill", top, "notice").gameObject;
		menu.rewardVideoButtonObj = Build.Button("RewardVideoButton", top, menu.ShowRewardVideo).gameObject;
		menu.rewardVideoGoldButtonObj = Build.Button("RewardVideoGoldButton", top, menu.ShowRewardGoldVideo).gameObject;
		// ShowChargePanel's index follows ChargePanel's order Food, CardPack, Gold, RemoveAds: 3
		// here for removing ads, and 0 to 2 for the food, card and gold shop buttons below.
		menu.removeAdsButtonObj = Build.Button("RemoveAdsButton", top, () => menu.ShowChargePanel(3)).gameObject;
		Build.Text("RewardVideoLabel", menu.rewardVideoButtonObj, "Video: 2 cards");
		Build.Text("RewardVideoGoldLabel", menu.rewardVideoGoldButtonObj, "Video: gold");
		Build.Text("RemoveAdsLabel", menu.removeAdsButtonObj, "Remove ads");
		for (int i = 0; i < 3; i++)
		{
			// The copy is needed because a for loop's variable is one variable shared by all
			// passes; capturing i itself would give every shop button the value 3 after the loop
			// ends.
			int index = i;
			Build.Button(new[] { "FoodShopButton", "CardShopButton", "GoldShopButton" }[i], top, () => menu.ShowChargePanel(index));
		}
		for (int i = 1; i <= 3; i++)
		{
			// level is declared inside the loop, so each lambda keeps its own name: Level1Button
			// starts Level1, up to Level3Button and Level3.
			string level = "Level" + i;
			Button button = Build.Button(level + "Button", top, () => menu.StartLevel(level));
			button.gameObject.AddComponent<ButtonSound>().playClipName = "button";
		}
		menu.fightObj = Build.Image("FightObj", top, "fight").transform;
		menu.networkNotAvailableObj = Build.Hidden("NetworkNotAvailable", top);
		Build.Text("NetworkText", menu.networkNotAvailableObj, "Network not available");

		// The start, level-up and reward panels start hidden under the menu object, with their
		// texts as children.
		menu.startPanel = Build.Hidden("StartPanel", top);
		menu.levelNameText = Build.Text("LevelNameText", menu.startPanel);
		menu.levelCostText = Build.Text("LevelCostText", menu.startPanel);
		Build.Button("StartButton", menu.startPanel, menu.StartByDefault);

		menu.levelUpPanel = Build.Hidden("LevelUpPanel", top);
		menu.lvBeforeText = Build.Text("LvBeforeText", menu.levelUpPanel);
		menu.lvAfterText = Build.Text("LvAfterText", menu.levelUpPanel);
		menu.baseHPBeforeText = Build.Text("BaseHPBeforeText", menu.levelUpPanel);
		menu.baseHPAfterText = Build.Text("BaseHPAfterText", menu.levelUpPanel);

		menu.showRewardPanel = Build.Hidden("ShowRewardPanel", top);
		menu.rewardUIParent = Build.Obj("RewardList", menu.showRewardPanel);
		menu.rewardUIPref = GameObject.CreatePrefab("RewardUI");
		// The reward entry prefab has an Icon and a Num child, and a click on its root calls
		// ShowRewardDetail.
		RewardUI reward = menu.rewardUIPref.AddComponent<RewardUI>();
		reward.icon = Build.Image("Icon", menu.rewardUIPref);
		reward.text = Build.Text("Num", menu.rewardUIPref);
		menu.rewardUIPref.AddComponent<Button>().onClick.AddListener(reward.ShowRewardDetail);

		menu.upgradeCardUI = UpgradePanel(canvas);
		menu.selectArmyManagerUI = army;
		Build.Button("AudioButton", canvas, () => MusicPlayList.instance.SetAudioEnable());
		// The exit panel is not placed in the scene but registered as a resource under
		// "UI/ExitGamePanel", reached by that path.
		GameObject exit = GameObject.CreatePrefab("ExitGamePanel");
		Build.Text("ExitText", exit, "Quit the game?");
		Build.Button("QuitButton", exit, menu.QuitGame);
		Build.Button("BackButton", exit, () => exit.SetActive(false));
		Resources.Register("UI/ExitGamePanel", exit);
		ChargePanel(canvas);

		// Only these five roots are activated; every panel made with Hidden stays inactive inside
		// them.
		Build.Activate(Analytics(), SpriteTool(), Music(), LoadScreen(), canvas);
	}

	/// <summary>
	/// Builds the hidden card upgrade panel: icon and text fields, one row per card stat, a hidden
	/// success notice and a close button.
	/// </summary>
	static UpgradeCardUI UpgradePanel(GameObject canvas)
	{
		GameObject panel = Build.Hidden("UpgradeCardUI", canvas);
		UpgradeCardUI card = panel.AddComponent<UpgradeCardUI>();
		card.cardIcon = Build.Image("CardIcon", panel);
		card.cardCostIcon = Build.Image("CardCostIcon", panel);
		card.cardCostText = Build.Text("CardCostText", panel);
		card.cardLevelText = Build.Text("CardLevelText", panel);
		card.cardNameText = Build.Text("CardNameText", panel);
		card.cardDescriptText = Build.Text("CardDescriptText", panel);
		card.upgradeButton = Build.Button("UpgradeButton", panel, card.Upgrade);
		card.upgradeButtonText = Build.Text("UpgradeButtonText", card.upgradeButton.gameObject);
		card.upgradeButtonCostText = Build.Text("UpgradeButtonCostText", card.upgradeButton.gameObject);
		// Each row's object is kept for showing or hiding that stat, and its text comes back
		// through out: Row("Health") yields a Health object with a HealthText child.
		card.cardCollectedObj = Row("CardCollected", panel, out card.cardCollectedText);
		card.healthObj = Row("Health", panel, out card.healthText);
		card.damageObj = Row("Damage", panel, out card.damageText);
		card.attackRangeObj = Row("AttackRange", panel, out card.attackRangeText);
		card.attackSpeedObj = Row("AttackSpeed", panel, out card.attackSpeedText);
		card.speedObj = Row("Speed", panel, out card.speedText);
		card.numObj = Row("Num", panel, out card.numText);
		card.radiusObj = Row("Radius", panel, out card.radiusText);
		card.durationObj = Row("Duration", panel, out card.durationText);
		card.coolDownObj = Row("CoolDown", panel, out card.coolDownText);
		GameObject notice = Build.Hidden("UpgradeSuccessNotice", panel);
		card.upgradeSuccessNotice = notice.AddComponent<PopNoticeTextTool>();
		// Here the Text is added after PopNoticeTextTool and goes straight into its field.
		card.upgradeSuccessNotice.noticeText = notice.AddComponent<Text>();
		Build.Button("CloseCardButton", panel, card.ClosePanel);
		return card;
	}

	static GameObject Row(string name, GameObject panel, out Text text)
	{
		GameObject row = Build.Obj(name, panel);
		text = Build.Text(name + "Text", row);
		return row;
	}

	static void ChargePanel(GameObject canvas)
	{
		ChargeManager charge = Build.Obj("ChargeManager", canvas).AddComponent<ChargeManager>();
		// The charge manager holds one hidden panel per product inside a hidden ChargePanel.
		charge.chargePanelObj = Build.Hidden("ChargePanel", charge.gameObject);
		string[] names = { "Food", "CardPack", "Gold", "RemoveAds" };
		string[] products = { "food", "scard", "gold", "removeads" };
		GameObject[] panels = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			int index = i;
			panels[i] = Build.Hidden(names[i] + "Charge", charge.chargePanelObj);
			// Each buy button's onClick runs ChargeButton(index) first and then
			// IAPButton.PurchaseProduct, in the order the listeners were added; purchase results
			// come back to the manager's OnPurchaseComplete or OnPurchaseFailed.
			Button buy = Build.Button("Buy" + names[i], panels[i], () => charge.ChargeButton(index));
			IAPButton iap = buy.gameObject.AddComponent<IAPButton>();
			// Product ids line up by index with the panel names: food, scard, gold and removeads
			// for Food, CardPack, Gold and RemoveAds.
			iap.productId = products[i];
			buy.onClick.AddListener(iap.PurchaseProduct);
			iap.onPurchaseComplete.AddListener(charge.OnPurchaseComplete);
			iap.onPurchaseFailed.AddListener(charge.OnPurchaseFailed);
		}
		charge.foodChargeObj = panels[0];
		charge.cardPackChargeObj = panels[1];
		charge.goodChargeObj = panels[2];
		charge.removeAdsChargeObj = panels[3];
		Build.Button("CloseChargeButton", charge.chargePanelObj, charge.ClosePanel);
	}

	static GameObject LoadScreen()
	{
		GameObject go = Build.Obj("LoadSceneTool");
		LoadSceneTool tool = go.AddComponent<LoadSceneTool>();
		tool.loadSceneFadeObj = Build.Hidden("LoadingPanel", go);
		tool.processBar = Build.Image("ProgressBar", tool.loadSceneFadeObj, "progress");
		// The progress bar starts empty, at fill 0.
		tool.processBar.fillAmount = 0f;
		tool.sceneNameText = Build.Text("SceneNameText", tool.loadSceneFadeObj);
		tool.loadSceneNoticeText = Build.Text("TipsText", tool.loadSceneFadeObj);
		return go;
	}
}
