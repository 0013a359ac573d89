/*
 * Keeps the player's save data behind one shared instance and applies changes to it: experience
 * and levels, army and skill loadouts, level rewards and unlocks, card drops, and food that
 * refills over real time. LoadSaveData has to run first, since the other methods read
 * _playerSaveData directly. Some methods write to disk through SavePlayerData and others leave
 * that to the caller. UI listeners refresh through updateUINodeInfo. It also builds and shows the
 * quit panel.
 */
using UnityEngine;
using System;
using SELSATIX.PocoFile;
using System.Collections.Generic;

public class PlayerSaveManager
{
    public delegate void EventUpdateUINode();
    public static PlayerSaveManager instance = new PlayerSaveManager();
    public event EventUpdateUINode updateUINodeInfo;

    private GameObject _exitGameUIPref;
    private GameObject _exitGameUIObj;
    private PlayerSaveData _playerSaveData;
    private bool _isLoadConfig;
    /// <summary>
    /// Set when the player levels up while no main menu exists, so the level-up panel can be shown
    /// later.
    /// </summary>
    private bool _isLevelUp;
    private bool _isNeedShowRewardVideo;

    private string _currentSelectLevel = string.Empty;

    public bool IsNeedShowRewardVideo
    {
        get { return _isNeedShowRewardVideo; }
        set { _isNeedShowRewardVideo = value; }
    }

    public bool IsLevelUp
    {
        get { return _isLevelUp; }
        set { _isLevelUp = value; }
    }

    public string CurrentSelectLevel
    {
        get { return _currentSelectLevel; }
    }

    public PlayerSaveData PlayerSave
    {
        get { return _playerSaveData; }
    }

    public void LoadConfig()
    {
        if (!_isLoadConfig)
        {
            LoadConfigTool.instance.dataHolder.InitMainData();
            _isLoadConfig = true;
        }
    }

    public void LoadSaveData()
    {
        LoadConfig();

        // Only the first call loads the file, starts an analytics session and applies offline food
        // through UpdateDateTime(true). Later calls just refresh the UI.
        if (_playerSaveData == null)
        {
            if (GoogleAnalyticsV4.getInstance() != null)
            {
                GoogleAnalyticsV4.getInstance().StartSession();
            }
            else
            {
                Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
            }
            _playerSaveData = PocoFileHelper.LoadFile2Poco<PlayerSaveData>("Save.json", "Save.json", true, true);
            UpdateDateTime(true);
        }
        UpdateUIInfo();
    }

    /// <summary>
    /// Levels up at most once per call; the threshold for level lv is exp[lv - 1] and the excess
    /// carries over. For example, lv 2 with exp 150 and table [100, 200] gaining 80 reaches 230, so
    /// exp becomes 30 and lv becomes 3.
    /// </summary>
    public void AddExp(int exp)
    {
        // Past the end of the exp table, no further experience is recorded.
        if (LoadConfigTool.instance.dataHolder.gameConfig.exp.Count < _playerSaveData.lv)
        {
            return;
        }

        int newExp = _playerSaveData.exp + exp;
        if (newExp >= LoadConfigTool.instance.dataHolder.gameConfig.exp[_playerSaveData.lv - 1])
        {
            _playerSaveData.exp = newExp - LoadConfigTool.instance.dataHolder.gameConfig.exp[_playerSaveData.lv - 1];
            _playerSaveData.lv++;
            if (MainMenuUI.instance != null)
            {
                MainMenuUI.instance.ShowLevelUpPanel();
            }
            else
            {
                _isLevelUp = true;
            }
        }
        else
        {
            _playerSaveData.exp = newExp;
        }
    }

    /// <summary>
    /// Toggles an army in the loadout, refusing a sixth, and saves.
    /// </summary>
    public void SelectArmy(string armyName)
    {
        if (_playerSaveData.selectArmyList.Contains(armyName))
        {
            _playerSaveData.selectArmyList.Remove(armyName);
        }
        else
        {
            if (_playerSaveData.selectArmyList.Count == 5)
            {
                return;
            }
            _playerSaveData.selectArmyList.Add(armyName);
        }

        SavePlayerData();
    }

    /// <summary>
    /// Changes memory only; nothing is written until SavePlayerData runs.
    /// </summary>
    public void ReplaceArmy(string originalArmyId, string replaceArmyId)
    {
        for (int i = 0; i < PlayerSave.selectArmyList.Count; i++)
        {
            if (PlayerSave.selectArmyList[i].Equals(originalArmyId))
            {
                PlayerSave.selectArmyList[i] = replaceArmyId;
            }
        }
    }

    /// <summary>
    /// The same toggle as SelectArmy, with a limit of three skills.
    /// </summary>
    public void SelectSkill(string skillName)
    {
        if (_playerSaveData.selectSkillList.Contains(skillName))
        {
            _playerSaveData.selectSkillList.Remove(skillName);
        }
        else
        {
            if (_playerSaveData.selectSkillList.Count == 3)
            {
                return;
            }
            _playerSaveData.selectSkillList.Add(skillName);
        }
        SavePlayerData();
    }

    public void ReplaceSkill(string originalSkillId, string replaceSkillId)
    {
        for (int i = 0; i < PlayerSave.selectSkillList.Count; i++)
        {
            if (PlayerSave.selectSkillList[i].Equals(originalSkillId))
            {
                PlayerSave.selectSkillList[i] = replaceSkillId;
            }
        }
    }

    public void SetCurrentSelectLevel(string levelName)
    {
        _currentSelectLevel = levelName;
    }

    /// <summary>
    /// Rewards apply only if the selected level is already in levelRating. Gold and random card
    /// drops are granted every time. A rating of 0 marks the first clear, which gives
    /// rewardFirstExp and applies the unlock list; later clears give rewardSecExp. The rating is
    /// raised to star at the end, so the first-clear check sees the old value. rewardCardIdList
    /// keeps ids in first-seen order, while rewardCardDic counts copies.
    /// </summary>
    public void CheckLevelRewardUnlock(int star, out int rewardGold, out List<string> rewardCardIdList, out Dictionary<string, int> rewardCardDic)
    {
        rewardGold = 0;
        rewardCardIdList = new List<string>();
        rewardCardDic = new Dictionary<string, int>();
        if (_playerSaveData.levelRating.ContainsKey(_currentSelectLevel))
        {
            rewardGold = LoadConfigTool.instance.dataHolder.levelUnlockData.GetRandomRewardGold(_currentSelectLevel);
            _playerSaveData.gold += rewardGold;

            //reward
            int rewardNum = LoadConfigTool.instance.dataHolder.levelUnlockData.GetRandomRewardCardNum(_currentSelectLevel);

            // Empty drops are skipped and a repeated id raises its count. Each dropped id needs an
            // existing skillCardCollect entry.
            for (int i = 0; i < rewardNum; i++)
            {
                string skillId = GetRandomCardDrop();
                if (rewardCardDic.ContainsKey(skillId))
                {
                    rewardCardDic[skillId]++;
                    _playerSaveData.skillCardCollect[skillId]++;
                }
                else if (!string.IsNullOrEmpty(skillId))
                {
                    rewardCardIdList.Add(skillId);
                    rewardCardDic.Add(skillId, 1);
                    _playerSaveData.skillCardCollect[skillId]++;
                }
            }

            if (_playerSaveData.levelRating[_currentSelectLevel] == 0) //first reward
            {
                AddExp(LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_currentSelectLevel].rewardFirstExp);
                if (LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData.ContainsKey(_currentSelectLevel))
                {
                    List<string> unlockDataList = LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_currentSelectLevel].unlockData;                   
                    for (int i = 0; i < unlockDataList.Count; i++)
                    {
                        // Ids containing H0 unlock an army at level 1, ids containing Level add a
                        // playable level at rating 0, and any other id unlocks a skill at level 1
                        // with one card.
                        if (unlockDataList[i].Contains("H0"))
                        {
                            if (!_playerSaveData.unlockedArmy.ContainsKey(unlockDataList[i]))
                            {
                                _playerSaveData.unlockedArmy.Add(unlockDataList[i], 1);
                            }
                        }
                        else if (unlockDataList[i].Contains("Level"))
                        {
                            _playerSaveData.levelRating.Add(unlockDataList[i], 0);
                        }
                        else
                        {
                            if (!_playerSaveData.unlockedSkill.ContainsKey(unlockDataList[i]))
                            {
                                rewardCardIdList.Add(unlockDataList[i]);
                                rewardCardDic.Add(unlockDataList[i], 1);
                                _playerSaveData.unlockedSkill.Add(unlockDataList[i], 1);
                                if (_playerSaveData.skillCardCollect.ContainsKey(unlockDataList[i]))
                                {
                                    _playerSaveData.skillCardCollect[unlockDataList[i]]++;
                                }
                                else
                                {
                                    _playerSaveData.skillCardCollect.Add(unlockDataList[i], 1);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                AddExp(LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_currentSelectLevel].rewardSecExp);
            }

            if (_playerSaveData.levelRating[_currentSelectLevel] < star)
            {
                _playerSaveData.levelRating[_currentSelectLevel] = star;
            }
        }
    }

    /// <summary>
    /// Each skill scores its weight plus a roll in [0, totalWeight), where totalWeight sums weight
    /// + 1 over all skills. The highest score wins, with earlier skills winning ties. For example,
    /// weights A 10 and B 0 give totalWeight 12, so A scores 10 to 21 and B scores 0 to 11. The
    /// dictionary is copied so the rolls leave the config untouched.
    /// </summary>
    public string GetRandomCardDrop()
    {
        string randSkill = string.Empty;
        List<string> skillList = new List<string>();
        Dictionary<string, int> dropWeightDic = new Dictionary<string, int>(LoadConfigTool.instance.dataHolder.supportSkillData.GetSkillWeightDic());
        int totalWeight = 0;
        foreach (string skill in dropWeightDic.Keys)
        {
            skillList.Add(skill);
            totalWeight += dropWeightDic[skill] + 1;
        }

        int max = 0;
        for (int i = 0; i < skillList.Count; i++)
        {
            dropWeightDic[skillList[i]] += UnityEngine.Random.Range(0, totalWeight);
            if (dropWeightDic[skillList[i]] > max)
            {
                randSkill = skillList[i];
                max = dropWeightDic[skillList[i]];
            }
        }

        // A winner the player has not unlocked yields an empty string, which callers treat as no
        // drop.
        if (!_playerSaveData.unlockedSkill.ContainsKey(randSkill))
        {
            randSkill = string.Empty;
        }
        return randSkill;
    }

    /// <summary>
    /// Picks uniformly among unlocked skills, adds two copies and saves. At least one unlocked
    /// skill is expected.
    /// </summary>
    public string GetRandomCardDropOnlyUnlock()
    {
        string randSkill = string.Empty;
        List<string> cardList = new List<string>();

        foreach (string skill in PlayerSave.unlockedSkill.Keys)
        {
            cardList.Add(skill);
        }

        int rand = UnityEngine.Random.Range(0, cardList.Count);
        randSkill = cardList[rand];
        PlayerSave.skillCardCollect[randSkill] += 2;

        SavePlayerData();
        return randSkill;
    }

    /// <summary>
    /// Draws 30 cards uniformly with replacement from unlocked skills and counts them in rewardDic
    /// and the collection. Saving is left to the caller.
    /// </summary>
    public void ChargeCardPack(out Dictionary<string, int> rewardDic)
    {
        rewardDic = new Dictionary<string, int>();
        List<string> cardList = new List<string>();
        foreach (string skill in PlayerSave.unlockedSkill.Keys)
        {
            cardList.Add(skill);
        }

        for (int i = 0; i < 30; i++)
        {
            int rand = UnityEngine.Random.Range(0, cardList.Count);
            if (rewardDic.ContainsKey(cardList[rand]))
            {
                rewardDic[cardList[rand]]++;
            }
            else
            {
                rewardDic.Add(cardList[rand], 1);
            }

            PlayerSave.skillCardCollect[cardList[rand]]++;
        }
    }

    /// <summary>
    /// The stored value is the unit's level, so its cost is upgradeNeed[level - 1], and a level
    /// above the list length means no further upgrade. For example, level 2 with [50, 120, 300]
    /// costs 120. A unit whose id is missing from oldCardList also counts, as not yet viewed.
    /// </summary>
    public bool IsAnyUnitCanUpgradeOrNewUnlock()
    {
        foreach (string unitId in _playerSaveData.unlockedArmy.Keys)
        {
            if (LoadConfigTool.instance.dataHolder.unitConfig.unit[unitId].upgradeNeed.Count >= _playerSaveData.unlockedArmy[unitId] &&
                _playerSaveData.gold >= LoadConfigTool.instance.dataHolder.unitConfig.unit[unitId].upgradeNeed[_playerSaveData.unlockedArmy[unitId] - 1])
            {
                return true;
            }

            if (!_playerSaveData.oldCardList.Contains(unitId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies the same test to unlocked skills and their upgradeNeed lists.
    /// </summary>
    public bool IsAnyCardCanUpgradeOrNewCollect()
    {
        foreach (string cardId in _playerSaveData.unlockedSkill.Keys)
        {
            if (LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[cardId].upgradeNeed.Count >= _playerSaveData.unlockedSkill[cardId] &&
                _playerSaveData.gold >= LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[cardId].upgradeNeed[_playerSaveData.unlockedSkill[cardId] - 1])
            {
                return true;
            }

            if (!_playerSaveData.oldCardList.Contains(cardId))
            {
                return true;
            }
        }

        return false;
    }


    public bool IsNewCard(string cardId)
    {
        if (!_playerSaveData.oldCardList.Contains(cardId))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ids containing H0 are checked against army levels, others against skill levels, both with
    /// level-minus-one indexing.
    /// </summary>
    public bool IsCardCanUpgrade(string cardId)
    {
        if (cardId.Contains("H0"))
        {
            if (LoadConfigTool.instance.dataHolder.unitConfig.unit[cardId].upgradeNeed.Count < _playerSaveData.unlockedArmy[cardId])
            {
                return false;
            }
            if (_playerSaveData.gold < LoadConfigTool.instance.dataHolder.unitConfig.unit[cardId].upgradeNeed[_playerSaveData.unlockedArmy[cardId] - 1])
            {
                return false;
            }
        }
        else
        {
            if (LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[cardId].upgradeNeed.Count < _playerSaveData.unlockedSkill[cardId])
            {
                return false;
            }
            if (_playerSaveData.gold < LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[cardId].upgradeNeed[_playerSaveData.unlockedSkill[cardId] - 1])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The level rated 0 is taken as the next to clear, and its number read from the sixth
    /// character on, minus one, is the cleared count; for example, Level12 gives 11. If several
    /// levels are rated 0, the last one enumerated decides. If none is, the count stays 0.
    /// </summary>
    public int GetRandomGoldReward()
    {
        int rewardGold = 0;
        int clearedLevelNum = 0;
        foreach (string levelName in _playerSaveData.levelRating.Keys)
        {
            if (_playerSaveData.levelRating[levelName] == 0)
            {
                clearedLevelNum = int.Parse(levelName.Substring(5));
                clearedLevelNum--;
            }
        }

        // 0 cleared pays 20, a multiple of ten n pays 20 * n / 10 + 10, and any other n pays 20 *
        // ceil(n / 10) + 5 * (n % 10). For example, 13 gives 40 + 15 = 55 and 20 gives 50. The
        // gold is not saved here.
        if (clearedLevelNum == 0)
        {
            rewardGold = 20;
        }
        else if (clearedLevelNum % 10 == 0)
        {
            rewardGold = 20 * Mathf.CeilToInt(clearedLevelNum / 10) + 10;
        }
        else
        {
            rewardGold = 20 * Mathf.CeilToInt((float)clearedLevelNum / 10) + (clearedLevelNum % 10) * 5;
        }

        _playerSaveData.gold += rewardGold;

        return rewardGold;
    }

    /// <summary>
    /// Pays the level's food cost if affordable, starts the refill timer when none exists and
    /// saves. Otherwise it returns false and changes nothing.
    /// </summary>
    public bool CheckFoodEnough()
    {
        int needFood = LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[_currentSelectLevel].cost;
        if (_playerSaveData.food >= needFood)
        {
            _playerSaveData.food -= needFood;
            if (!_playerSaveData.dateTimeDic.ContainsKey("food"))
            {
                DateTime dt = DateTime.Now.AddSeconds(LoadConfigTool.instance.dataHolder.gameConfig.foodUpCycle);
                long newTimeLong = dt.ToLocalTimeSpanFromDateTime();
                _playerSaveData.dateTimeDic.Add("food", newTimeLong);
            }
            SavePlayerData();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Due keys are collected first and handled afterwards, because the food branch assigns into
    /// dateTimeDic, which cannot change while its keys are being enumerated.
    /// </summary>
    public void UpdateDateTime(bool isFirst = false)
    {
        if (_playerSaveData==null)
        {
            return;
        }

        List<string> timeKeyList = new List<string>();
        if (_playerSaveData.dateTimeDic.Count > 0)
        {
            foreach (string key in _playerSaveData.dateTimeDic.Keys)
            {
                DateTime dt = _playerSaveData.dateTimeDic[key].ToLocalTimeFromUnix();
                if ((dt - DateTime.Now).TotalSeconds <= 0)
                {
                    timeKeyList.Add(key);
                }
            }
        }

        if (timeKeyList.Count > 0)
        {
            for (int i = 0; i < timeKeyList.Count; i++)
            {
                switch (timeKeyList[i])
                {
                    case "food":
                        {
                            DateTime dt = _playerSaveData.dateTimeDic[timeKeyList[i]].ToLocalTimeFromUnix();
                            float foodUpCycle = LoadConfigTool.instance.dataHolder.gameConfig.foodUpCycle;
                            double otherMod = (DateTime.Now - dt).TotalSeconds % foodUpCycle;
                            // Counts one refill for the due tick plus one per full cycle since.
                            // For example, with a 300-second cycle due 700 seconds ago, up is 3,
                            // the remainder is 100, and the next refill is 200 seconds away, which
                            // keeps the timer in phase.
                            int up = (int)((DateTime.Now - dt).TotalSeconds / foodUpCycle) + 1;

                            // Offline refills on the first load are halved by integer division, so
                            // 3 becomes 1.
                            if (isFirst)
                            {
                                up /= 2;
                            }

                            // Food at or above foodMax gains nothing, and any gain is capped at
                            // foodMax; the timer keeps running either way.
                            if (_playerSaveData.food < LoadConfigTool.instance.dataHolder.gameConfig.foodMax)
                            {
                                _playerSaveData.food += LoadConfigTool.instance.dataHolder.gameConfig.foodUp * up;
                                if (_playerSaveData.food >= LoadConfigTool.instance.dataHolder.gameConfig.foodMax)
                                {
                                    _playerSaveData.food = LoadConfigTool.instance.dataHolder.gameConfig.foodMax;
                                }
                            }

                            dt = DateTime.Now.AddSeconds(foodUpCycle - otherMod);
                            long newTimeLong = dt.ToLocalTimeSpanFromDateTime();
                            _playerSaveData.dateTimeDic[timeKeyList[i]] = newTimeLong;
                            break;
                        }
                }
            }
            
            // The UI refreshes and the file is written only when a timer fired.
            UpdateUIInfo();
            SavePlayerData();
        }
    }

    public void ADClean()
    {
        _playerSaveData.adClean = true;
        if (ADManagerTool.instance != null)
        {
            ADManagerTool.instance.ADClean();
        }

        SavePlayerData();
    }

    public void UpdateUIInfo()
    {
        if (updateUINodeInfo != null)
        {
            updateUINodeInfo();
        }
    }

    public void SavePlayerData()
    {
        PocoFileHelper.SavePoco2File<PlayerSaveData>(_playerSaveData, Application.persistentDataPath, "Save.json", true);
    }

    /// <summary>
    /// Builds the quit panel on first use and shows it, then requests an interstitial ad and logs
    /// an analytics event when those services exist.
    /// </summary>
    public void ExitGameUI()
    {
        if (_exitGameUIObj == null)
        {
            AddExitGameUI();
        }
        _exitGameUIObj.SetActive(true);

        if (ADManagerTool.instance != null)
        {
            ADManagerTool.instance.ShowInterstitial();
        }

        if (GoogleAnalyticsV4.getInstance() != null)
        {
            GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().SetEventCategory("Quit Game").SetEventAction("Open quit game windows").SetEventLabel("Open quit game windows").SetEventValue(1));
        }
        else
        {
            Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
        }
    }

    /// <summary>
    /// Loads the prefab once and places the panel under the object named Canvas2D.
    /// </summary>
    public void AddExitGameUI()
    {
        GameObject parent = GameObject.Find("Canvas2D");

        if (_exitGameUIPref == null)
        {
            _exitGameUIPref = Resources.Load("UI/ExitGamePanel") as GameObject;
        }

        _exitGameUIObj = AddChild(parent, _exitGameUIPref);
    }

    /// <summary>
    /// Resets the clone's local transform and copies the parent's layer. With no parent, the clone
    /// is left at the root untouched.
    /// </summary>
    public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = GameObject.Instantiate(prefab);
        if ((go != null) && (parent != null))
        {
            Transform t = go.transform;
            t.SetParent(parent.transform);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
