/*
 * Spawns minionNum pooled units on a disc of radius 3 around this object, and gives each one the
 * default target cached from this unit. A pooled unit already tagged Death is revived through
 * Respawn. Any other unit gets its stats from the current scene config.
 */
using UnityEngine;

public class CallMinion : MonoBehaviour
{
    public string poolName = string.Empty;
    public string minionName = string.Empty;
    public int minionNum = 3;

    private Transform _myTransf;
    private GameObject _defaultTarget;

    private void Awake()
    {
        _myTransf = transform;
    }

    // Use this for initialization
    private void Start()
    {
        // Cached once, so a later change to the owner's defaultTarget does not reach minions
        // spawned afterwards.
        _defaultTarget = GetComponent<UnitBase>().defaultTarget;
    }

    public void Minion()
    {
        for (int i = 0; i < minionNum; i++)
        {
            float angle = UnityEngine.Random.Range(0f, 360f);
            float randomizedDistance = UnityEngine.Random.Range(0f, 1f);
            // The square root of a uniform value spreads points evenly over the disc's area rather
            // than bunching them near the centre. Scaling by 3 caps the radius at 3.
            randomizedDistance = Mathf.Sqrt(randomizedDistance) * 3f;
            Vector3 pos = _myTransf.position;
            pos.x += Mathf.Sin(angle) * randomizedDistance;
            pos.z += Mathf.Cos(angle) * randomizedDistance;
            GameObject minion = UnitPoolManagerTool.instance.SpawnUnit(minionName, pos).gameObject;
            minion.GetComponent<UnitBase>().defaultTarget = _defaultTarget;
            if (minion.tag.Equals("Death"))
            {
                minion.GetComponent<UnitBase>().Respawn();
            }
            else
            {
                float health;
                float damage;
                float attackRange;
                float speed;
                float attackSpeed;
                LoadConfigTool.instance.GetCurrentSceneUnitAttribute(minionName, out health, out damage, out attackRange, out speed, out attackSpeed);
                minion.GetComponent<UnitBase>().SetupData(health, damage, attackRange, speed, attackSpeed);
            }
        }
    }
}
