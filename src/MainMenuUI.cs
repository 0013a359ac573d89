/*
 * Drives the main menu screen. It keeps the level, experience, gold and food readouts in step with
 * the save data, runs a one-shot network check, and routes level starts, rewarded videos and
 * purchases. Awake registers UpdateUI with PlayerSaveManager's update event so a save change
 * refreshes the header, and OnDestroy removes it again. Starting a level takes two steps:
 * StartLevel records the chosen id and opens the start panel, then StartByDefault or
 * StartByRewardVideo launches the fight scene through the WaitForFrame coroutine, which reads that
 * stored id. Video and purchase rewards are shown through ShowRewardPanel, which reuses a pool of
 * reward widgets.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections;

using System.Collections.Generic;


public class MainMenuUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static MainMenuUI instance;  //单例实例
    public Image expBar;
    public Text lvText;
    public Text expText;
    public Text goldText;       //金币数量
    public Text foodText;       //食物拥有数量

    public Text lvBeforeText;
    public Text lvAfterText;
    public Text baseHPBeforeText;
    public Text baseHPAfterText;
    public Text levelNameText;
    public Text levelCostText;
    public UpgradeCardUI upgradeCardUI;
    public SelectArmyManagerUI selectArmyManagerUI;
    public GameObject rewardVideoButtonObj;   //看视频图片
    public GameObject rewardVideoGoldButtonObj;   //看视频图片
    public GameObject noticeUnitObj;
    public GameObject noticeSkillObj;
    public GameObject startPanel;   //出征界面
    public GameObject levelUpPanel; //升级界面
    public GameObject showRewardPanel; //显示奖励界面
    public GameObject rewardUIPref;
    public GameObject rewardUIParent;
    public GameObject removeAdsButtonObj;   //移除广告按钮素材


    public Transform fightObj;          //切换战斗的  军队宠物UI图片
    public GameObject networkNotAvailableObj;

    /// <summary>
    /// Host pinged once in Start; the result decides whether the offline notice stays up.
    /// </summary>
    public string pingAddress = "8.8.8.8";
    /// <summary>
    /// Seconds Update waits for the ping before treating the network as unavailable.
    /// </summary>
    private const float waitingTime = 2.0f;

    /// <summary>
    /// Set to null once the check settles, which ends the polling in Update.
    /// </summary>
    private Ping ping;
    private float pingStartTime;

    /// <summary>
    /// Pool of reward widgets reused across calls to ShowRewardPanel; it only grows.
    /// </summary>
    private List<RewardUI> _rewardList = new List<RewardUI>();
    /// <summary>
    /// Level chosen by StartLevel; WaitForFrame reads it later, so StartLevel must run before
    /// either start method.
    /// </summary>
    private string _selectLevelId = string.Empty;

    public string buttonSoundClipName = "battle_begin";

    void Awake()
    {
        instance = this;
        // Paired with the removal in OnDestroy; without that removal the event would keep calling
        // into a destroyed menu.
        PlayerSaveManager.instance.updateUINodeInfo += UpdateUI;
    }

    void Start()
    {
        //读取保存的数据
        PlayerSaveManager.instance.LoadSaveData();
        // Save data must be loaded before the level-up flag is read, and the flag is cleared right
        // after the panel opens so it shows once.
        if (PlayerSaveManager.instance.IsLevelUp)
        {
            ShowLevelUpPanel();
            PlayerSaveManager.instance.IsLevelUp = false;
        }

        //加载广告
        ADManagerTool.InitAD();

        //GA-加入监听-进入游戏界面
        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogScreen(new AppViewHitBuilder().SetScreenName("Main Menu"));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
        ADManagerTool.instance.HiddenADBanner();
        // The remove-ads button stays hidden once the save records that ads were removed.
        removeAdsButtonObj.SetActive(!PlayerSaveManager.instance.PlayerSave.adClean);

        // Any state other than local-area reachability, including carrier data, shows the offline
        // notice up front; a successful ping below can hide it again.
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            networkNotAvailableObj.SetActive(true);
        }
        // The ping runs asynchronously and is polled in Update against pingStartTime.
        ping = new Ping(pingAddress);
        pingStartTime = Time.time;

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))//退出
        {
            PlayerSaveManager.instance.ExitGameUI();
        }

        PlayerSaveManager.instance.UpdateDateTime(false);   //进行时间恢复触发判断

        if (ADManagerTool.instance != null)
        {
            // Both reward-video buttons follow ad readiness every frame, so they appear as soon as
            // a video is cached and vanish when none is.
            rewardVideoButtonObj.SetActive(ADManagerTool.instance.IsRewardVideoReady());
            //看视频得金币按钮
            rewardVideoGoldButtonObj.SetActive(ADManagerTool.instance.IsRewardVideoReady());
          }

        if (ping != null)
        {
            // Defaults to ending the check; only the still-waiting branch keeps it alive.
            bool stopCheck = true;
            if (ping.isDone)
            {
                // A negative ping time means the ping finished without a reply.
                if (ping.time >= 0)
                { 
                    networkNotAvailableObj.SetActive(false);
                }
                else
                    InternetIsNotAvailable();
            }
            else if (Time.time - pingStartTime < waitingTime)
            {
                // Example: pinged at 10.0 s; at 11.5 s the elapsed 1.5 is under 2.0 so polling
                // continues, while at 12.0 s the elapsed 2.0 fails the test and the else branch
                // reports the network as unavailable.
                stopCheck = false;
            }
            else
            {
                InternetIsNotAvailable();
            }

            if (stopCheck)
            {
                ping = null;
            }
        }
    }

    /// <summary>
    /// Shows the offline notice and logs one analytics event; it runs at most once per check
    /// because the ping is cleared right after.
    /// </summary>
    private void InternetIsNotAvailable()
    {
        networkNotAvailableObj.SetActive(true);
        if (GoogleAnalyticsV4.getInstance() != null)//广告统计
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("NetWork Check Event").SetEventAction("Internet is not available").SetEventLabel("Internet is not available").SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// 设置显示战斗主页面的图片宠物
    /// </summary>
    public void SetFightObj(Transform t)
    {
        // Assigning parent keeps the world position, so the local position is zeroed afterwards to
        // snap the image to the new parent's origin.
        fightObj.parent = t;
        fightObj.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 开始挑战该关卡
    /// </summary>
    /// <param name="levelId"></param>
    public void StartLevel(string levelId)
    {
        _selectLevelId = levelId;
        // Reads the level's display name and food cost from the level unlock config by id.
        LevelUnlockConfigDataHolder.LevelData nowLeveldata = LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_selectLevelId];
        levelNameText.text = nowLeveldata.name;
        levelCostText.text = "x " + nowLeveldata.cost;
        startPanel.SetActive(true);
        // The selection is stored both here, for WaitForFrame, and in the save manager.
        PlayerSaveManager.instance.SetCurrentSelectLevel(_selectLevelId);
    }

    /// <summary>
    /// The start event is logged before the food check, and its label takes the level name from the
    /// text StartLevel filled in.
    /// </summary>
    public void StartByDefault()
    {
        //广告统计
        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Start Mission").SetEventLabel("Start Mission - " + levelNameText.text).SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
        if (PlayerSaveManager.instance.CheckFoodEnough())
        {
            startPanel.SetActive(false);
            // The fade starts first; the coroutine then loads the level config and its scene after
            // a short delay.
            LoadSceneTool.instance.ShowLoadFadeTool("FightScene");
            MusicPlayList.instance.PlayVoiceByName(buttonSoundClipName);
            StartCoroutine(WaitForFrame());// 等半帧出现加载
        }
        else//没食物，提供观看视频才开启
        {
            startPanel.SetActive(false);
            // StartByRewardVideo is passed as the action to run if the player accepts the notice.
            PopNoticeUIManager.instance.AddActionNotice("No more food, free to play?\n(Watch video later)", StartByRewardVideo);

            //广告统计
            if (GoogleAnalyticsV4.getInstance() != null)
                GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Start Mission").SetEventLabel("No more food tips").SetEventValue(1));
            else
                Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
        }
    }

    /// <summary>
    /// 观看视频之后的开始关卡
    /// </summary>
    public void StartByRewardVideo()
    {
        // A cached video must be ready before a food-free start is allowed; otherwise the player
        // gets a failure notice and stays on the menu.
        if (ADManagerTool.instance != null && ADManagerTool.instance.IsRewardVideoReady()) 
        {
           
            //广告统计
            if (GoogleAnalyticsV4.getInstance() != null)
                GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Start Mission").SetEventLabel("Start Mission With Reward Video Cache").SetEventValue(1));
            else
                Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
            // No video plays here and food is not checked; only this flag is set before the fight
            // scene loads, in line with the notice's offer to watch later.
            PlayerSaveManager.instance.IsNeedShowRewardVideo = true;
            LoadSceneTool.instance.ShowLoadFadeTool("FightScene");
            StartCoroutine(WaitForFrame());// 等半帧出现加载
        }
        else//加载有问题用这个
        {
            PopNoticeUIManager.instance.AddNoticeText("Video load failed!");

            //广告统计
            if (GoogleAnalyticsV4.getInstance() != null)
                GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Start Mission").SetEventLabel("Load Reward Video Failed").SetEventValue(1));
            else
                Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
        }
    }

    /// <summary>
    /// Shows the banner, waits half a second of scaled game time, then loads the config for the
    /// stored level and hands its scene name to the fade tool; it depends on _selectLevelId being
    /// set by StartLevel.
    /// </summary>
    IEnumerator WaitForFrame()
    {
        ADManagerTool.instance.ShowADBanner();
        yield return new WaitForSeconds(0.5f);
        LoadConfigTool.instance.LoadSceneConfig(_selectLevelId);
        LoadSceneTool.instance.InitLoadSceneFadeTool(LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_selectLevelId].sceneName);
    }

    /// <summary>
    /// 观看视频得卡牌
    /// </summary>
    public void ShowRewardVideo()
    {
        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Card Button").SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");

        //播放广告
        if (ADManagerTool.instance != null)
        {
            // With no ad manager present, only the click event above is logged and nothing else
            // happens.
            if(ADManagerTool.instance.IsRewardVideoReady())
            {
                // OnRewardVideoFinished runs as the callback with the video's outcome.
                ADManagerTool.instance.ShowRewardVideo(OnRewardVideoFinished); 
            }
            else
            {
                PopNoticeUIManager.instance.AddNoticeText("Video load failed!");

                //广告统计
                if (GoogleAnalyticsV4.getInstance() != null)
                    GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Load Failed").SetEventValue(1));
                else
                    Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
            }

        }
    }
    public void OnRewardVideoFinished(bool result)
    {
        // Only a completed video grants a reward, two copies of a random card drawn from unlocked
        // ones; the analytics event below is logged either way, with the result in its label.
        if (result)
        {
            string cardId = PlayerSaveManager.instance.GetRandomCardDropOnlyUnlock();
            Dictionary<string, int> rewardDic = new Dictionary<string, int>();
            rewardDic.Add(cardId, 2);
            ShowRewardPanel(rewardDic);
        }

        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Card Finish - " + result).SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
    }
    /// <summary>
    /// 看视频获得金币
    /// </summary>
    public void ShowRewardGoldVideo()
    {
        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Gold Button").SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");

        //播放广告
        if (ADManagerTool.instance != null)
        {
            if (ADManagerTool.instance.IsRewardVideoReady())
            {
                // OnGoldRewardVideoFinished runs as the callback with the video's outcome.
                ADManagerTool.instance.ShowRewardVideo(OnGoldRewardVideoFinished);
            }
            else
            {
                PopNoticeUIManager.instance.AddNoticeText("Video load failed!");

                if (GoogleAnalyticsV4.getInstance() != null)
                    GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Load Failed").SetEventValue(1));
                else
                    Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
            }

        }
    }

    public void OnGoldRewardVideoFinished(bool result)
    {
        if (result)
        {
            // The gold amount comes from PlayerSaveManager; the header is refreshed and the save
            // written after the panel is shown.
            int goldReward = PlayerSaveManager.instance.GetRandomGoldReward();
            Dictionary<string, int> rewardDic = new Dictionary<string, int>();
            rewardDic.Add("gold", goldReward);
            ShowRewardPanel(rewardDic);
            PlayerSaveManager.instance.UpdateUIInfo();
            PlayerSaveManager.instance.SavePlayerData();
        }

        if (GoogleAnalyticsV4.getInstance() != null)
            GoogleAnalyticsV4.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Game Event").SetEventAction("Reward Video Direct").SetEventLabel("Reward Video Gold Finish - " + result).SetEventValue(1));
        else
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
    }

    /// <summary>
    /// 显示商店面板
    /// </summary>
    public void ShowChargePanel(int indexOfCharge)
    {
        ChargeManager.instance.ShowChargePanelByIndex(indexOfCharge);
    }

    /// <summary>
    /// 数据处理层 进行内购后回调   购买完成 
    /// </summary>
    public void OnPurchaseComplete(string goodId)
    {   //购买成功通用接口
        // Filled per product and shown in the reward panel; an id that matches no case leaves it
        // empty, which still opens the panel with every pooled widget hidden, then saves and
        // refreshes.
        Dictionary<string, int> rewardDic = new Dictionary<string, int>();
        switch (goodId)
        {
            case "food":
                // Food and gold are added to the save directly, in fixed amounts of 30 and 500.
                PlayerSaveManager.instance.PlayerSave.food += 30;
                rewardDic.Add("food", 30);
                break;
            case "scard":
                // The card pack method replaces this dictionary through its out parameter with the
                // cards it granted.
                PlayerSaveManager.instance.ChargeCardPack(out rewardDic);
                break;
            case "gold":
                PlayerSaveManager.instance.PlayerSave.gold += 500;
                rewardDic.Add("gold", 500);
                break;
            case "removeads":
                removeAdsButtonObj.SetActive(false);
                PlayerSaveManager.instance.ADClean();
                PopNoticeUIManager.instance.AddNoticeText("Remove ads success!");
                // Returns early, so ad removal opens no reward panel and skips the save and
                // refresh below.
                return;
        }

        ShowRewardPanel(rewardDic);
        PlayerSaveManager.instance.SavePlayerData();
        PlayerSaveManager.instance.UpdateUIInfo();
    }

    /// <summary>
    /// 显示奖励界面
    /// </summary>
    /// <param name="rewardDic"></param>
    public void ShowRewardPanel(Dictionary<string, int> rewardDic)
    {
        // Example: a first call with three rewards creates three widgets; a later call with one
        // reward reuses the first and hides the other two, leaving the pool at three.
        int count = 0;
        foreach (string id in rewardDic.Keys)
        {
            // A new widget is made only when every pooled one is already in use.
            if (_rewardList.Count == count)
            {
                RewardUI rewardUI = AddRewardUIPref();
                _rewardList.Add(rewardUI);
            }
            _rewardList[count].SetRewardId(id, rewardDic[id]);
            count++;
        }
        // Widgets left over from earlier, larger rewards are hidden rather than destroyed.
        for (int i = count; i < _rewardList.Count; i++)
        {
            _rewardList[i].ShowSelf(false);
        }
        showRewardPanel.SetActive(true);
    }

    /// <summary>
    /// 更新主页面UI界面
    /// </summary>
    public void UpdateUI()
    {
        int level = PlayerSaveManager.instance.PlayerSave.lv;
        lvText.text = level.ToString();        //等级                 
        // A level beyond the length of the experience table counts as max level, with a full bar
        // and no numbers.
        if (level > LoadConfigTool.instance.dataHolder.gameConfig.exp.Count)
        {
            expText.text = "--/--";
            expBar.fillAmount = 1.0f;
        }
        else
        {
            int nowPoint = PlayerSaveManager.instance.PlayerSave.exp;
            // The table is zero-based, so level n reads entry n-1. Example: level 2 with 50 exp
            // and entry 200 gives a quarter-full bar and the text "50 / 200".
            int nextPoint = LoadConfigTool.instance.dataHolder.gameConfig.exp[level - 1];
            expBar.fillAmount = (float)nowPoint / nextPoint;
            expText.text = nowPoint + " / " + nextPoint;    //经验值
        }

        goldText.text = PlayerSaveManager.instance.PlayerSave.gold.ToString(); //金币塞值
        foodText.text = PlayerSaveManager.instance.PlayerSave.food.ToString(); //食物塞值


        //判断是否有提示升级或获得新单位
        if (PlayerSaveManager.instance.IsAnyUnitCanUpgradeOrNewUnlock())
        {
            noticeUnitObj.SetActive(true);
        }
        else
        {
            noticeUnitObj.SetActive(false);
        }

        //判断是否有卡牌升级或新获得卡牌
        if (PlayerSaveManager.instance.IsAnyCardCanUpgradeOrNewCollect())
        {
            noticeSkillObj.SetActive(true);
        }
        else
        {
            noticeSkillObj.SetActive(false);
        }
    }

    /// <summary>
    /// 显示升级的界面UI
    /// </summary>
    public void ShowLevelUpPanel()
    {
        // Assumes the level was just raised by one, so the before values come from the previous
        // level; reading base HP entry lv-2 needs lv to be at least 2. Example: at level 3 the
        // panel shows 2 to 3 and base HP entries 1 and 2.
        lvBeforeText.text = (PlayerSaveManager.instance.PlayerSave.lv - 1).ToString();
        lvAfterText.text = PlayerSaveManager.instance.PlayerSave.lv.ToString();
        baseHPBeforeText.text = LoadConfigTool.instance.dataHolder.gameConfig.baseHP[PlayerSaveManager.instance.PlayerSave.lv - 2].ToString();
        baseHPAfterText.text = LoadConfigTool.instance.dataHolder.gameConfig.baseHP[PlayerSaveManager.instance.PlayerSave.lv - 1].ToString();
        levelUpPanel.SetActive(true);
    }

    /// <summary>
    /// 添加一个奖励UI
    /// </summary>
    private RewardUI AddRewardUIPref()
    {
        // Takes the RewardUI component from the object PlayerSaveManager.AddChild returns for the
        // prefab under the reward parent.
        return PlayerSaveManager.instance.AddChild(rewardUIParent, rewardUIPref).GetComponent<RewardUI>();
    }

    public void OnDestroy()
    {
        instance = null;
        PlayerSaveManager.instance.updateUINodeInfo -= UpdateUI;
    }
}
