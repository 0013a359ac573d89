/*
 * Level table keyed by level id. It has lookups for which level unlocks a given card and for a
 * level's gold and card rewards. Unknown ids give an empty string or 0.
 */
using System;
using System.Collections.Generic;

public class LevelUnlockConfigDataHolder
{
	public Dictionary<string, LevelData> allLevelData = new Dictionary<string, LevelData>();

	public string GetUnlockLevelName(string cardId)
    {
		// Dictionary enumeration order is unspecified, so if several levels list the same card,
		// any one of their names may come back.
		foreach (string levelId in allLevelData.Keys)
        {
			if (allLevelData[levelId].unlockData.Contains(cardId))
            {
				// This returns the level's name field, not its dictionary key.
				return allLevelData[levelId].name;
            }
        }
		return string.Empty;
    }

	public int GetRandomRewardGold(string levelID)
    {
		int reward = 0;
		if (allLevelData.ContainsKey(levelID))
        {
			LevelData data = allLevelData[levelID];
			// Range excludes the max, so the defaults 100 and 200 draw 100 to 199. The modulo is
			// by 101, so a draw of 150 gives 49 + 100 = 149, and a draw of 100 gives 100 + 100 =
			// 200. When min equals max, the result is min.
			reward = UnityEngine.Random.Range(data.rewardGoldMin, data.rewardGoldMax) 
				% (data.rewardGoldMax - data.rewardGoldMin +1 ) + data.rewardGoldMin;
        }
		return reward;
    }

	public int GetRandomRewardCardNum(string levelID)
    {
		int num = 0;
		if (allLevelData.ContainsKey(levelID))
        {
			num = UnityEngine.Random.Range(allLevelData[levelID].rewardCardNumMin, allLevelData[levelID].rewardCardNumMax + 1);
        }
		return num;
    }

	public class LevelData
	{
		public string name = string.Empty;
		public string sceneName = string.Empty;
		public int rewardGoldMin = 100;
		public int rewardGoldMax = 200;
		public int rewardCardNumMin = 1;
		public int rewardCardNumMax = 2;
		public List<string> unlockData = new List<string>();
		public int rewardFirstExp = 3;
		public int rewardSecExp = 0;
		public int cost = 5;
	}
}
