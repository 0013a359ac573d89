/*
 * One level's spawn setup: which units appear with their limits and activation flags, how many
 * spawn per roll, the timing values, base HP and a time limit. Helpers roll a spawn count, look up
 * a unit's limit and convert points by a fixed factor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelConfigData
{
	/// <summary>
	/// unitId = LevelUnitData
	/// </summary>
	public Dictionary<string, LevelUnitData> unit = new Dictionary<string, LevelUnitData>();

	public int randomNumMin = 1;
	public int randomNumMax = 2;

	public float bornTime = 5f;
	public float bornTimeV = 0.2f;

	public float minBornTime = 3.5f;

	public int baseHP = 1800;

	public int limitTime = 2400;

	public float pointSecTransf = 1f;

	public class LevelUnitData
	{
		public int limitNum = 0;
		public LevelUnitProduceData produce = new LevelUnitProduceData();
		public int level = 1;
		public int num = 1;
	}

	public class LevelUnitProduceData
	{
		public bool isWaitForActiveLoop = false;
		public bool isWaitForActiveOnce = false;
		public float timeForActive = 0;
	}

	public int GetRandomNum()
	{
		// Range with int arguments excludes the max, hence the +1. With the defaults 1 and 2 this
		// returns 1 or 2.
		return UnityEngine.Random.Range(randomNumMin, randomNumMax + 1);
	}

	public int GetEnemyLimitNum(string enemyId)
	{
		// An id that is not listed gives 0, the same value as LevelUnitData's default limitNum.
		if (unit.ContainsKey(enemyId))
			return unit[enemyId].limitNum;
		return 0;
	}

	public float GetSecondByPoint(int point)
	{
		// The conversion is linear: with pointSecTransf 1, 5 points give 5.0, and with 0.5 they
		// give 2.5.
		return point * pointSecTransf;
	}
}
