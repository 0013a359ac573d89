/*
 * Support skill table keyed by skill id, with a map of each skill's weight that is built on first
 * request and then cached.
 */
using System.Collections.Generic;

public class SupportSkillConfigDataHolder
{
	public Dictionary<string, SupportSkillData> supportSkill = new Dictionary<string, SupportSkillData>();

	private Dictionary<string, int> _skillWeightDic = new Dictionary<string, int>();

	public Dictionary<string, int> GetSkillWeightDic()
    {
		// The cache is filled only while it is empty, so skills added after the first fill are
		// left out. An empty skill table makes it rebuild, to nothing, on every call.
		if (_skillWeightDic.Count == 0)
        {
			foreach (string skillId in supportSkill.Keys)
            {
				_skillWeightDic.Add(skillId, supportSkill[skillId].weight);
            }
        }
		// Callers receive the cached dictionary itself; the card drop draws on a copy of it.
		return _skillWeightDic;
    }

	public class SupportSkillData
	{
		public string name = string.Empty;
		public string description = string.Empty;

		/// <summary>
		/// Weight defaults to 1 when the data gives none, and it is copied into the weight map
		/// above.
		/// </summary>
		public int weight = 1;
		//标识类型（1-点击响应，2-拖拽响应）
		public int indicatorType = 1;

		//cd时间
		public int coolDownTime;

		//伤害（随着等级变多）
		public List<float> damage = new List<float>();
		//X轴距离
		public float rangeX;
		//Y轴距离
		public float rangeY;

		//持续时间
		public float duration;

		//升级所需卡牌次数
		public List<int> upgradeNeed = new List<int>();
        //升级获得经验
        public List<int> upgradeExp = new List<int>();
    }
}
