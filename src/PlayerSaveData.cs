/*
 * The player's persistent progress: gold, food, experience and level, the selected army and skill
 * ids, unlock and rating maps keyed by id, collected card counts, and long values keyed by string.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSaveData
{
	public int gold = 0;
	public int food = 0;
	public int exp = 0;

	/// <summary>
	/// lv starts at 1, while the other counters start at 0.
	/// </summary>
	public int lv = 1;

	public bool adClean = false;

	public List<string> selectArmyList = new List<string>();
	public List<string> selectSkillList = new List<string>();

	//简各部队是否已经解锁
	public Dictionary<string, int> unlockedArmy = new Dictionary<string, int>();
	//各关卡是否通关
	public Dictionary<string, int> levelRating = new Dictionary<string, int>();

	//简各技能是否已经解锁
	public Dictionary<string, int> unlockedSkill = new Dictionary<string, int>();
	//老的卡牌
	public List<string> oldCardList = new List<string>();
	//简各技能牌收集数量
	public Dictionary<string, int> skillCardCollect = new Dictionary<string, int>();

	public Dictionary<string, long> dateTimeDic = new Dictionary<string, long>();

}
