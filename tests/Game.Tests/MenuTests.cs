/*
 * What the main menu does, played through the host's MainMenu scene, then the rules and error
 * paths that it rests on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	PlayerSaveData Saved()
	{
		// Reads Save.json back from the test's data folder, so it shows what was written to disk,
		// while Save shows the copy in memory.
		return JsonMapper.ToObject<PlayerSaveData>(File.ReadAllText(Path.Combine(dataPath, "Save.json")));
	}

	static long FoodDue(double cycles)
	{
		// The due time lies the given number of food cycles from now, in Unix milliseconds; -4.5,
		// for example, puts it 4.5 foodUpCycle periods in the past.
		return DateTime.Now.AddSeconds(cycles * LoadConfigTool.instance.dataHolder.gameConfig.foodUpCycle).ToLocalTimeSpanFromDateTime();
	}

	[Fact]
	public void OpenMenu_ShowsTheSaveAndGrowsFoodForTheTimeAway()
	{
		Start("MainMenu");
		// A fresh save has level 1, 0 of 10 exp, 100 gold and 10 food.
		Assert.Equal(new[] { "1", "0 / 10", "100", "10" }, new[] { Text("LvText"), Text("ExpText"), Text("GoldText"), Text("FoodText") });
		Assert.True(Active("NoticeUnit") && Active("NoticeSkill") && Active("RemoveAdsButton"));
		Assert.False(Active("NetworkNotAvailable"));
		Save.gold = 40;
		Save.food = 2;
		Save.oldCardList.AddRange(new[] { "H0001", "S0001" });
		Save.dateTimeDic["food"] = FoodDue(-4.5);
		PlayerSaveManager.instance.SavePlayerData();
		// The restart on the same folder reads the saved file: food 4.5 cycles overdue grows from
		// 2 to 4, and the cards already in oldCardList clear both notices.
		Start("MainMenu", dataPath);
		Assert.Equal(new[] { "40", "4" }, new[] { Text("GoldText"), Text("FoodText") });
		Assert.False(Active("NoticeUnit") || Active("NoticeSkill"));
	}

	[Fact]
	public void StartLevel_SpendsFoodShowsTheLoadingScreenAndLoadsTheFight()
	{
		Start("MainMenu");
		Run("click Level1Button OnPointerClick");
		Assert.Equal(new[] { "Level 1", "x 2" }, new[] { Text("LevelNameText"), Text("LevelCostText") });
		string log = Logged("click StartButton OnPointerClick", "wait 0.6");
		Assert.Contains("Ad: banner shown", log);
		// Level 1 costs 2 food, so starting it leaves 8 of the 10 and stores a food due time.
		Assert.Equal(8, Saved().food);
		Assert.True(Saved().dateTimeDic.ContainsKey("food"));
		Assert.True(Active("LoadingPanel"));
		Assert.False(Active("StartPanel"));
		Assert.Equal("Level 1", Text("SceneNameText"));
		Assert.StartsWith("Tips: ", Text("TipsText"));
		Run("wait 1");
		// One second in, the bar is partway; 4 s later the fight has replaced the menu.
		Assert.InRange(Find("ProgressBar").GetComponent<Image>().fillAmount, 0.01f, 0.99f);
		Run("wait 4");
		Assert.NotNull(Find("HUDManager"));
		Assert.Null(MainMenuUI.instance);
		Assert.False(Active("LoadingPanel"));
		Assert.Equal(3f, LoadConfigTool.instance.CurrentSceneConfig.pointSecTransf);
	}

	[Fact]
	public void RewardVideos_GiveGoldAndCardsAndShowTheReward()
	{
		Start("MainMenu");
		Run("click RewardVideoGoldButton OnPointerClick");
		RewardUI reward = Find("RewardUI(Clone)").GetComponent<RewardUI>();
		Assert.Equal(new[] { "x 20", "gold" }, new[] { reward.text.text, reward.icon.sprite.name });
		// The gold video adds 20, taking 100 to 120 on screen and in the file; the card video adds
		// 2 S0001 cards to the 1 held, making 3.
		Assert.Equal("120", Text("GoldText"));
		Assert.Equal(120, Saved().gold);
		Run("click RewardVideoButton OnPointerClick");
		Assert.Equal(new[] { "x 2", "S0001" }, new[] { reward.text.text, reward.icon.sprite.name });
		Assert.Equal(3, Saved().skillCardCollect["S0001"]);
		Assert.True(Active("ShowRewardPanel"));
		// Clicking the reward opens the upgrade card of the rewarded skill, Fire Bomb.
		Run("click RewardUI(Clone) OnPointerClick");
		Assert.True(Active("UpgradeCardUI"));
		Assert.Equal("Fire Bomb", Text("CardNameText"));
	}

	[Fact]
	public void Shop_OpensAndRefusesUnpaidAndInvalidPurchases()
	{
		Start("MainMenu");
		Run("click FoodShopButton OnPointerClick");
		Assert.True(Active("ChargePanel") && Active("FoodCharge"));
		Run("click BuyFood OnPointerClick");
		Assert.True(Active("ActionNotice"));
		// The store declines the food purchase, and a completed purchase through ChargeManager is
		// reported invalid; either way food stays 10.
		Assert.Equal("Purchase Failed - PaymentDeclined", Text("ActionNoticeText"));
		Run("click CloseChargeButton OnPointerClick");
		Assert.False(Active("ChargePanel") || Active("FoodCharge"));
		ChargeManager.instance.OnPurchaseComplete(new Product("food", "receipt"));
		Assert.Contains("Purchase Failed - Invalid error", Host.Show());
		Assert.Equal(10, Save.food);
	}

	[Fact]
	public void Selection_AddsWhileRoomElseShakesAndReplacesTheClickedSlot()
	{
		Start("MainMenu");
		Run("click ArmyButton OnPointerClick");
		Assert.True(Active("AllArmy"));
		Run("click ArmyButton OnPointerClick");
		Assert.False(Active("AllArmy"));
		Run("click SelectArmyManagerUI ShowReplace H0002", "click SelectArmyManagerUI ShowReplace S0002", "click SelectArmyManagerUI ShowReplace S0003");
		// ShowReplace adds while a list has room: two army entries and three skills fit.
		Assert.Equal(new[] { "H0001", "H0002" }, Saved().selectArmyList);
		Assert.Equal(new[] { "S0001", "S0002", "S0003" }, Saved().selectSkillList);
		Run("click SelectArmyManagerUI ShowReplace S0004", "wait 0.1");
		Assert.True(Active("AllArmy"));
		// A fourth skill finds the list full, so the panel opens and slot #4 is enlarged while #3
		// is not. Slots run army then skills, so #4 holds S0002, which the click replaces with
		// S0004.
		Transform slot = Find("ArmyUI(Clone)#4").transform;
		Assert.True(slot.localScale.x > 1f);
		Assert.Equal(Vector3.one, Find("ArmyUI(Clone)#3").transform.localScale);
		Run("click ArmyUI(Clone)#4 OnPointerClick");
		Assert.Equal(new[] { "S0001", "S0004", "S0003" }, Save.selectSkillList);
		Assert.Equal("S0004", slot.GetComponent<Image>().sprite.name);
		Assert.Equal(Vector3.one, slot.localScale);
		Assert.False(Active("AllArmy"));
	}

	[Fact]
	public void CardPanel_ShowsStatsAndUpgradesForGold()
	{
		Start("MainMenu");
		UpgradeCardUI card = MainMenuUI.instance.upgradeCardUI;
		card.SetupData("H0001", null);
		// The level-1 swordsman shows 120 health and 15 damage, each with the next level's gain,
		// and the upgrade costs 100 gold.
		Assert.Equal(new[] { "Swordsman", "Lv 1", "120<color=yellow> + 20</color>", "15<color=yellow> + 3</color>", "100" }, new[] { Text("CardNameText"), Text("CardLevelText"), Text("HealthText"), Text("DamageText"), Text("UpgradeButtonCostText") });
		Run("click UpgradeButton OnPointerClick");
		// The upgrade spends all 100 gold, and the card shows 140 at level 2.
		Assert.Equal(new[] { "Lv 2", "140", "LEVEL UP", "0" }, new[] { Text("CardLevelText"), Text("HealthText"), Text("UpgradeSuccessNotice"), Text("GoldText") });
		Assert.True(Active("UpgradeSuccessNotice"));
		Assert.Equal(2, Saved().unlockedArmy["H0001"]);
		Run("click UpgradeButton OnPointerClick");
		// The next upgrade needs 200 gold, which the player lacks, so the level stays 2.
		Assert.Contains("You need 200 gold to upgrade", Host.Show());
		Assert.Equal(2, Save.unlockedArmy["H0001"]);
		Save.unlockedSkill["S0001"] = 5;
		card.SetupData("S0001", null);
		Assert.Equal(new[] { "Fire Bomb", "Lv 5", "120", "x 1", "Max" }, new[] { Text("CardNameText"), Text("CardLevelText"), Text("DamageText"), Text("CardCollectedText"), Text("UpgradeButtonText") });
		// At level 5 the skill shows Max and hides the cost and health rows, and the upgrade
		// button changes nothing.
		Assert.False(Active("UpgradeButtonCostText") || Active("Health"));
		Run("click UpgradeButton OnPointerClick");
		Assert.Equal(5, Save.unlockedSkill["S0001"]);
	}

	[Fact]
	public void LevelResult_FirstClearUnlocksAndLevelsUpAndReplayGivesLess()
	{
		Start("MainMenu");
		Run("click Level1Button OnPointerClick");
		PlayerSaveManager.instance.CheckLevelRewardUnlock(3, out int gold, out List<string> cards, out Dictionary<string, int> drops);
		// A 3-star first clear adds 50 to 100 gold and unlocks H0002 and S0002. It also opens
		// Level2 at 0 stars and takes the player from level 1 to 2, raising base health from 1000
		// to 1200.
		Assert.InRange(gold, 50, 100);
		Assert.Equal(100 + gold, Save.gold);
		Assert.Contains("S0002", cards);
		Assert.Equal(1, drops["S0002"]);
		Assert.True(Save.unlockedArmy.ContainsKey("H0002") && Save.unlockedSkill.ContainsKey("S0002"));
		Assert.Equal(new[] { 3, 0 }, new[] { Save.levelRating["Level1"], Save.levelRating["Level2"] });
		Assert.Equal(new[] { 2, 0 }, new[] { Save.lv, Save.exp });
		Assert.True(Active("LevelUpPanel"));
		Assert.Equal(new[] { "1", "2", "1000", "1200" }, new[] { Text("LvBeforeText"), Text("LvAfterText"), Text("BaseHPBeforeText"), Text("BaseHPAfterText") });
		PlayerSaveManager.instance.CheckLevelRewardUnlock(2, out gold, out cards, out drops);
		// A 2-star replay keeps the best rating of 3, adds only 2 exp and opens no new level.
		Assert.Equal(new[] { 2, 2, 3, 2 }, new[] { Save.lv, Save.exp, Save.levelRating["Level1"], Save.levelRating.Count });
	}

	[Fact]
	public void LevelResults_DrawTheCardCountAndKeepTheConfiguredDropOdds()
	{
		Start("MainMenu");
		Run("click Level1Button OnPointerClick");
		SupportSkillConfigDataHolder skills = LoadConfigTool.instance.dataHolder.supportSkillData;
		foreach (string skill in skills.supportSkill.Keys)
		{
			Save.unlockedSkill[skill] = 1;
			Save.skillCardCollect[skill] = 1;
		}
		Save.levelRating["Level1"] = 1;
		List<int> counts = new List<int>();
		List<string> dropped = new List<string>();
		// Over 40 one-star results with every skill unlocked, each result gives 1 or 2 cards, the
		// weight table is left unchanged, and the later drops still vary.
		for (int i = 0; i < 40; i++)
		{
			PlayerSaveManager.instance.CheckLevelRewardUnlock(1, out int gold, out List<string> cards, out Dictionary<string, int> drops);
			counts.Add(drops.Values.Sum());
			dropped.AddRange(cards);
		}
		Assert.Equal(new[] { 1, 2 }, counts.Distinct().OrderBy(n => n));
		Assert.Equal(new[] { 10, 8, 6, 5, 5, 8 }, skills.GetSkillWeightDic().Values);
		Assert.True(dropped.Skip(dropped.Count / 2).Distinct().Count() > 1);
	}

	[Fact]
	public void FoodTimer_GrowsFoodEachCycleWhileTheMenuRuns()
	{
		Start("MainMenu");
		Save.food = 3;
		Save.dateTimeDic["food"] = FoodDue(-0.01);
		Run("wait 0.1");
		// Food due 0.01 cycles ago adds one on the next frame, 3 to 4, and saves it; due 2.5
		// cycles ago, it adds three more, 4 to 7.
		Assert.Equal("4", Text("FoodText"));
		Assert.Equal(4, Saved().food);
		Save.dateTimeDic["food"] = FoodDue(-2.5);
		Run("wait 0.1");
		Assert.Equal("7", Text("FoodText"));
	}

	[Fact]
	public void Escape_OpensTheExitPanelWithAnInterstitialAndQuitEnds()
	{
		Start("MainMenu");
		string log = Logged("key Escape");
		GameObject panel = Find("ExitGamePanel(Clone)");
		Assert.True(panel.activeInHierarchy);
		// Escape opens the exit panel under Canvas2D and shows an interstitial.
		Assert.Equal("Canvas2D", panel.transform.parent.name);
		Assert.Contains("Ad: interstitial shown", log);
		Assert.Equal("Quit the game?", Text("ExitText"));
		Run("click BackButton OnPointerClick");
		// Back hides the panel without quitting; Quit leaves the panel shown and requests the
		// quit.
		Assert.False(panel.activeSelf || Application.isQuitRequested);
		Run("key Escape", "click QuitButton OnPointerClick");
		Assert.True(panel.activeSelf && Application.isQuitRequested);
	}

	[Fact]
	public void Sound_PlaysMusicVoicesAndEffectVoicesAndKeepsTheOnOffChoice()
	{
		Start("MainMenu");
		AudioSource music = Find("Music").GetComponent<AudioSource>();
		AudioSource voice = Find("Voice").GetComponent<AudioSource>();
		Run("wait 61", "click Level1Button OnPointerClick");
		Assert.True(music.isPlaying && voice.isPlaying);
		Run("click AudioButton OnPointerClick");
		// Audio 1 in PlayerPrefs means sound off: both sources stop, and the next level click
		// plays no voice.
		Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
		Assert.False(music.isPlaying || voice.isPlaying);
		Run("click Level1Button OnPointerClick");
		Assert.False(voice.isPlaying);
		Start("MainMenu", dataPath);
		Run("wait 0.1");
		music = Find("Music").GetComponent<AudioSource>();
		Assert.False(music.isPlaying);
		// The restart keeps the choice, and switching it back stores 0 and plays the music again.
		Run("click AudioButton OnPointerClick", "wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
		Assert.True(music.isPlaying);
		// A second argument of 0 stops the music, while 1 stops the voices in
		// StoppedVoices_PlayNoMore.
		MusicPlayList.instance.StopMusicOrVoice(false, 0);
		Run("wait 0.1");
		Assert.False(music.isPlaying);
		Run("load FightScene", "wait 0.1");
		// A swordsman's Attack trigger plays the sword sound through a Sword001 object.
		UnitPoolManagerTool.instance.SpawnUnit("H0001", new Vector3(-18f, 0f, 0f)).GetComponent<Animator>().SetTrigger("Attack");
		Run("wait 0.1");
		Assert.True(Find("Sword001").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void LoadingScreen_KeepsOneToolShowsMenuAndProgressThenSwitches()
	{
		Start("MainMenu");
		LoadSceneTool tool = LoadSceneTool.instance;
		Run("load MainMenu");
		Assert.Same(tool, LoadSceneTool.instance);
		// Reloading the menu keeps the same LoadSceneTool with no second copy, counting inactive
		// ones too, and the tool is tagged Only.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<LoadSceneTool>(true));
		Assert.Equal("Only", tool.tag);
		MainMenuUI menu = MainMenuUI.instance;
		Run("click LoadSceneTool ShowLoadFadeTool MainMenu", "click LoadSceneTool InitLoadSceneFadeTool MainMenu", "wait 1");
		// Loading MainMenu names it Menu on the loading screen; when done, it brings a new
		// MainMenuUI while the tool stays.
		Assert.Equal("Menu", Text("SceneNameText"));
		Assert.StartsWith("Tips: ", Text("TipsText"));
		Assert.InRange(Find("ProgressBar").GetComponent<Image>().fillAmount, 0.01f, 0.99f);
		Run("wait 4");
		Assert.False(Active("LoadingPanel"));
		Assert.NotNull(MainMenuUI.instance);
		Assert.NotSame(menu, MainMenuUI.instance);
		Assert.Same(tool, LoadSceneTool.instance);
	}

	[Fact]
	public void Notices_FloatAndCloseAndTheActionNoticeRunsItsAction()
	{
		Start("MainMenu");
		Run("click PopNoticeUIManager AddNoticeText Hello", "wait 1");
		GameObject notice = Find("NoticeText(Clone)");
		Assert.Equal("Hello", notice.GetComponent<Text>().text);
		// After 1 s the notice has floated up, and by 2.1 s it is hidden; the next notice reuses
		// that object, and one shown alongside it gets a second copy.
		Assert.True(notice.activeSelf && notice.transform.localPosition.y > 0f);
		Run("wait 1.1");
		Assert.False(notice.activeSelf);
		Run("click PopNoticeUIManager AddNoticeText Again", "click PopNoticeUIManager AddNoticeText More");
		Assert.Equal("Again", notice.GetComponent<Text>().text);
		Assert.True(Active("NoticeText(Clone)#2"));
		bool confirmed = false;
		PopNoticeUIManager.instance.AddActionNotice("Sure?", () => confirmed = true);
		Run("click ConfirmButton OnPointerClick");
		Assert.True(confirmed);
		Assert.False(Active("ActionNotice"));
		PopNoticeUIManager.instance.AddActionNotice("Sure?", () => confirmed = false);
		// Cancel closes the notice without running its action, so confirmed stays true from the
		// earlier confirm.
		Run("click CancelButton OnPointerClick");
		Assert.True(confirmed);
		Assert.False(Active("ActionNotice") || notice.activeSelf || Active("NoticeText(Clone)#2"));
	}

	[Fact]
	public void Ads_ShowTheBannerReloadTheInterstitialAndRewardTheVideo()
	{
		Start("MainMenu");
		string log = Logged("click ADTool ShowADBanner", "click ADTool HiddenADBanner", "click ADTool ShowInterstitial", "click ADTool ShowInterstitial");
		Assert.Contains("Ad: banner shown", log);
		Assert.Contains("Ad: banner hidden", log);
		// Splitting on the phrase gives three parts for two shows, so each call shows an
		// interstitial.
		Assert.Equal(3, log.Split("Ad: interstitial shown").Length);
		bool finished = false;
		ADManagerTool.instance.ShowRewardVideo(result => finished = result);
		// The reward video reports a finished view and is ready again afterwards.
		Assert.True(finished);
		Assert.True(ADManagerTool.instance.IsRewardVideoReady());
	}

	[Fact]
	public void SetFightObj_PutsTheFightImageUnderTheSlot()
	{
		Start("MainMenu");
		Transform slot = Find("LevelUpPanel").transform;
		slot.position = new Vector3(3f, 4f, 0f);
		MainMenuUI.instance.SetFightObj(slot);
		Transform fight = Find("FightObj").transform;
		Assert.Same(slot, fight.parent);
		// The fight image becomes a child of the slot and takes its world position.
		Assert.Equal(slot.position, fight.position);
	}

	[Fact]
	public void TooLittleFood_OffersAFreeStartAfterAVideo()
	{
		Start("MainMenu");
		Save.food = 1;
		Run("click Level1Button OnPointerClick", "click StartButton OnPointerClick");
		Assert.False(Active("StartPanel") || Active("LoadingPanel"));
		// With 1 food, under Level 1's cost of 2, the start button offers a free play instead of
		// loading.
		Assert.Equal("No more food, free to play?\n(Watch video later)", Text("ActionNoticeText"));
		Run("click ConfirmButton OnPointerClick");
		Assert.True(PlayerSaveManager.instance.IsNeedShowRewardVideo);
		Assert.True(Active("LoadingPanel"));
		Run("wait 5");
		Assert.NotNull(Find("HUDManager"));
		Assert.False(PlayerSaveManager.instance.IsNeedShowRewardVideo);
		// Confirming loads the fight and sets the video flag, which the fight start clears; the
		// food is not spent.
		Assert.Equal(1, Save.food);
	}

	[Fact]
	public void PaidPurchases_GiveFoodCardsGoldAndRemoveAds()
	{
		Start("MainMenu");
		foreach (string product in new[] { "food", "scard", "gold", "removeads" })
		{
			MainMenuUI.instance.OnPurchaseComplete(product);
		}
		// Food goes 10 + 30 = 40, S0001 cards 1 + 30 = 31 and gold 100 + 500 = 600; the ad removal
		// hides its button and stops the banner.
		Assert.Equal(new[] { "40", "600" }, new[] { Text("FoodText"), Text("GoldText") });
		PlayerSaveData saved = Saved();
		Assert.Equal(new[] { 40, 31, 600 }, new[] { saved.food, saved.skillCardCollect["S0001"], saved.gold });
		Assert.True(saved.adClean);
		Assert.False(Active("RemoveAdsButton"));
		Assert.Contains("Remove ads success!", Host.Show());
		Assert.DoesNotContain("banner shown", Logged("click ADTool ShowADBanner"));
	}

	[Fact]
	public void AdFreePlayer_GetsNeitherBannerNorInterstitial()
	{
		Start("MainMenu");
		Save.adClean = true;
		PlayerSaveManager.instance.SavePlayerData();
		Start("MainMenu", dataPath);
		Assert.False(Active("RemoveAdsButton"));
		string log = Logged("key Escape", "click Level1Button OnPointerClick", "click StartButton OnPointerClick", "wait 0.6");
		// An ad-free player sees no banner or interstitial on Escape or when starting a level, but
		// the reward video button stays.
		Assert.DoesNotContain("Ad: banner shown", log);
		Assert.DoesNotContain("Ad: interstitial shown", log);
		Assert.True(Active("RewardVideoButton"));
	}

	[Fact]
	public void FoodGrowth_StopsAtFoodMax()
	{
		Start("MainMenu");
		Save.food = 9;
		Save.dateTimeDic["food"] = FoodDue(-3.5);
		Run("wait 0.1");
		// Overdue growth stops at the maximum of 10; food above it, 40 after a purchase, does not
		// grow, and the due time moves into the future.
		Assert.Equal("10", Text("FoodText"));
		MainMenuUI.instance.OnPurchaseComplete("food");
		Save.dateTimeDic["food"] = FoodDue(-3.5);
		Run("wait 0.1");
		Assert.Equal(40, Saved().food);
		Assert.True(Save.dateTimeDic["food"] > FoodDue(0));
	}

	[Fact]
	public void NetworkDown_ShowsTheNotice()
	{
		Start("MainMenu");
		SceneManager.RegisterScene("Offline", () =>
		{
			MenuScene.Create();
			MainMenuUI.instance.pingAddress = "240.0.0.1";
		});
		Run("load Offline");
		Assert.True(Active("NetworkNotAvailable"));
	}

	[Fact]
	public void LevelUpDuringTheFight_ShowsItsPanelBackInTheMenu()
	{
		Start("MainMenu");
		Run("click Level1Button OnPointerClick", "click StartButton OnPointerClick", "wait 5");
		PlayerSaveManager.instance.CheckLevelRewardUnlock(1, out _, out _, out _);
		Run("load MainMenu");
		// A level-up earned in the fight shows its panel when the menu loads again and clears
		// IsLevelUp.
		Assert.True(Active("LevelUpPanel"));
		Assert.Equal(new[] { "1", "2" }, new[] { Text("LvBeforeText"), Text("LvAfterText") });
		Assert.False(PlayerSaveManager.instance.IsLevelUp);
	}

	[Fact]
	public void TopLevel_ShowsTheLevelAndTakesNoMoreExp()
	{
		Start("MainMenu");
		Save.lv = 6;
		PlayerSaveManager.instance.SavePlayerData();
		Start("MainMenu", dataPath);
		Assert.Equal(new[] { "6", "--/--" }, new[] { Text("LvText"), Text("ExpText") });
		PlayerSaveManager.instance.AddExp(50);
		// At the top level the exp reads --/--, and AddExp leaves level 6 and 0 exp unchanged.
		Assert.Equal(new[] { 6, 0 }, new[] { Save.lv, Save.exp });
	}

	[Fact]
	public void StoppedVoices_PlayNoMore()
	{
		Start("MainMenu");
		MusicPlayList.instance.StopMusicOrVoice(false, 1);
		Run("click Level1Button OnPointerClick");
		Assert.False(Find("Voice").GetComponent<AudioSource>().isPlaying);
	}
}
