/*
 * Enemy stats keyed by enemy id. Each entry holds one enemy's range and speed values and its
 * per-level health and damage lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyConfigDataHolder
{
	//enemyId = EnemyProduceData
	public Dictionary<string, EnemyProduceData> enemy = new Dictionary<string, EnemyProduceData>();

	/// <summary>
	/// Both level lists start empty, so a lookup by level only works once the loaded data supplies
	/// that entry.
	/// </summary>
	public class EnemyProduceData
	{
		public string name = string.Empty;

		public int needPoint = 1;

		public int num = 1;

		//攻击距离
		public float attackRange = 1f;
		//攻速
		public float attackSpeed = 1f;
		//行动速度
		public float speed = 1f;

		//生命值（随着级数变多）
		public List<float> health = new List<float>();
		//等级数值（随着级数变多）
		public List<float> damage = new List<float>();
	}
}
