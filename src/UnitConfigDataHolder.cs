/*
 * Player unit stats keyed by unit id. Health, damage and upgradeNeed are per-level lists that
 * start empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitConfigDataHolder
{
	//unitId = UnitProduceData
	public Dictionary<string, UnitProduceData> unit = new Dictionary<string, UnitProduceData>();

	public class UnitProduceData
	{
		/// <summary>
		/// needPoint has no initializer, so it is 0 unless the data sets it, while num defaults to
		/// 1.
		/// </summary>
		public int needPoint;

		public string name = string.Empty;
		public string description = string.Empty;

		//攻击距离
		public float attackRange = 1f;
		//攻速
		public float attackSpeed = 1f;
		//行动速度
		public float speed = 1f;

		public int num = 1;

		//生命值（随着级数变多）
		public List<float> health = new List<float>();
		//等级数值（随着级数变多）
		public List<float> damage = new List<float>();
		//升级所需卡牌次数
		public List<int> upgradeNeed = new List<int>();
	}
}
