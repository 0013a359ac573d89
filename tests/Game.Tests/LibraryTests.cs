/*
 * The library code: the SELSATIX utilities, the time conversion that the food timer rests
 * on, and the config tables' own rules on the shipped data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSATIX.Utility;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	/// <summary>
	/// A concrete subclass, needed because the singleton base is generic over the class it makes
	/// single.
	/// </summary>
	class Probe : SingletonBehaviour<Probe>
	{
	}

	[Fact]
	public void Singletons_GiveOneInstanceAndTheLastAwakened()
	{
		Assert.Same(SingletonObject<List<int>>.GetInst(), SingletonObject<List<int>>.GetInst());
		new GameObject("first").AddComponent<Probe>();
		Probe last = new GameObject("last").AddComponent<Probe>();
		// Two components awaken in turn, and the instance is the later one.
		Assert.Same(last, Probe.GetInstance());
		SetPropertyAttribute attribute = new SetPropertyAttribute("speed") { IsDirty = true };
		Assert.Equal("speed", attribute.Name);
		Assert.True(attribute.IsDirty);
	}

	[Fact]
	public void UnixMilliseconds_RoundTripToLocalTime()
	{
		DateTime time = new DateTime(2024, 5, 6, 7, 8, 9, 123, DateTimeKind.Local);
		long ms = time.ToLocalTimeSpanFromDateTime();
		// A local DateTime with milliseconds round-trips exactly; 90 s later gives 90000 ms more,
		// and 0 is the Unix epoch in local time.
		Assert.Equal(time, ms.ToLocalTimeFromUnix());
		Assert.Equal(ms + 90000, time.AddSeconds(90).ToLocalTimeSpanFromDateTime());
		Assert.Equal(DateTime.UnixEpoch.ToLocalTime(), 0L.ToLocalTimeFromUnix());
	}

	[Fact]
	public void ShippedTables_LoadAndAnswerTheirLookups()
	{
		UnityEngine.Random.InitState(7);
		DataHolder data = new DataHolder();
		data.InitMainData();
		Assert.Equal(new[] { 3, 6, 3, 3, 5, 6 }, new[] { data.unitConfig.unit.Count, data.supportSkillData.supportSkill.Count, data.levelUnlockData.allLevelData.Count, data.enemyConfig.enemy.Count, data.gameConfig.exp.Count, data.gameConfig.baseHP.Count });
		LoadConfigTool tool = new LoadConfigTool();
		tool.LoadSceneConfig("Level2");
		LevelConfigData level = tool.CurrentSceneConfig;
		LevelUnlockConfigDataHolder levels = data.levelUnlockData;
		List<int> nums = new List<int>();
		List<int> gold = new List<int>();
		for (int i = 0; i < 200; i++)
		{
			nums.Add(level.GetRandomNum());
			gold.Add(levels.GetRandomRewardGold("Level1"));
		}
		// Over 200 draws with seed 7, Level2's roll count takes only 1 and 2, and Level1's gold
		// spreads over more than ten values from 50 to 100.
		Assert.Equal(new[] { 1, 2 }, nums.Distinct().OrderBy(n => n));
		Assert.True(gold.Min() >= 50 && gold.Max() <= 100 && gold.Distinct().Count() > 10);
		// Unknown ids give neutral answers: 0 for a limit, a gold amount or a card count, and an
		// empty name.
		Assert.Equal(new[] { 5, 0 }, new[] { level.GetEnemyLimitNum("E0002"), level.GetEnemyLimitNum("E0009") });
		// 3 points take 7.5 s in Level2, which is 2.5 s per point.
		Assert.Equal(7.5f, level.GetSecondByPoint(3));
		Assert.Equal(new[] { "Level 2", "" }, new[] { levels.GetUnlockLevelName("S0003"), levels.GetUnlockLevelName("S0009") });
		Assert.Equal(new[] { 0, 0 }, new[] { levels.GetRandomRewardCardNum("Level9"), levels.GetRandomRewardGold("Level9") });
		Dictionary<string, int> weights = data.supportSkillData.GetSkillWeightDic();
		Assert.Equal(new[] { 6, 10, 5 }, new[] { weights.Count, weights["S0001"], weights["S0004"] });
	}
}
