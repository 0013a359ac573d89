/*
 * Drives enemy waves. Awake sorts the scene's wave entries into a random pool and a timed waiting
 * list. RandomList plans a batch and sums its delay into _bTime, and Update counts that delay down
 * before RandomBorn spawns the batch and plans the next one. CheckWaitForActiveList releases timed
 * entries as active time passes, and spawned enemies are tracked until their tag becomes Death.
 * Nothing advances until active is set, and GameOver stops all spawning.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PathologicalGames;

public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// One wave entry. teamNum units spawn per pick, totalNum is the number of picks left,
    /// needPoint is its cost against a batch's 7-point cap, and the two wait flags choose how a
    /// timed entry is released.
    /// </summary>
    [Serializable]
    public class BornObj
    {
        public string objName = string.Empty;
        public string objPoolName = string.Empty;
        public int teamNum = 1;
        public int totalNum = 1;
        public int needPoint = 0;

        public bool isWaitForActiveLoop;
        public bool isWaitForActiveOnce;
        public float timeForActive;
        [HideInInspector]
        public float startTime;
    }
    public bool active = false;
    public GameObject defaultTarget;
    public GameObject bornPos;
    public float bornTime = 5.0f;
    public float bornTimeV = 0.2f;
    public float minBornTime = 3.5f;

    public List<BornObj> enemyAllList = new List<BornObj>();

    private List<BornObj> _currentBornEnemyList = new List<BornObj>();
    private List<BornObj> _waitForActiveEnemyList = new List<BornObj>();
    private List<GameObject> _enemyCurrentList = new List<GameObject>();
    private List<GameObject> _removeList = new List<GameObject>();
    /// <summary>
    /// Names in the planned batch, one per pick, so a repeated name spawns another team.
    /// </summary>
    private List<string> _currentBornList = new List<string>();

    private bool _isOver;
    private float _bTime;
    private float _aTime;
    private float _mTime = 10.0f;

    public void SetActive()
    {
        active = !active;
    }

    // Use this for initialization
    private void Awake()
    {
        // The defended target's health comes from baseHP at the player's level minus one, so level
        // 1 reads baseHP[0].
        defaultTarget.GetComponent<Heath>().SetupData(LoadConfigTool.instance.dataHolder.gameConfig.baseHP[PlayerSaveManager.instance.PlayerSave.lv - 1]);
        LoadConfigTool.instance.GetCurrentSceneEnemyManagerConfig(out enemyAllList);
        bornTime = LoadConfigTool.instance.CurrentSceneConfig.bornTime;
        bornTimeV = LoadConfigTool.instance.CurrentSceneConfig.bornTimeV;
        minBornTime = LoadConfigTool.instance.CurrentSceneConfig.minBornTime;

        for (int i = 0; i < enemyAllList.Count; i++)
        {
            // Entries with either wait flag are held back until their time comes. The rest go
            // straight into the random pool.
            if (enemyAllList[i].isWaitForActiveLoop || enemyAllList[i].isWaitForActiveOnce)
            {
                _waitForActiveEnemyList.Add(enemyAllList[i]);
                enemyAllList[i].startTime = enemyAllList[i].timeForActive;
                continue;
            }

            _currentBornEnemyList.Add(enemyAllList[i]);
        }
    }

    // Use this for initialization
    private void Start()
    {
        RandomList();
        // Overrides the delay RandomList just summed, so the first batch spawns one second after
        // start.
        _bTime = 1.0f;
    }

    private void Update()
    {
        if (Time.frameCount % 50 == 0)
        {
            GC.Collect();
        }

        // Dead enemies are gathered first and removed afterwards, because removing inside the
        // index loop would skip the entry that shifts down.
        for (int i = 0; i < _enemyCurrentList.Count; i++)
        {
            if (_enemyCurrentList[i].tag.Equals("Death"))
            {
                _removeList.Add(_enemyCurrentList[i]);
            }
        }

        for (int i = 0; i < _removeList.Count; i++)
        {
            _enemyCurrentList.Remove(_removeList[i]);
        }
        _removeList.Clear();

        if (active && !_isOver)
        {
            // When the countdown ends, the batch spawns and RandomList sets a new countdown from
            // the sum of its picks' GetSecondByPoint values.
            if (_bTime <= 0.0f)
            {
                RandomBorn();
            }
            else
            {
                _bTime -= Time.deltaTime;
            }

            CheckWaitForActiveList();
        }
    }

    /// <summary>
    /// Draws randomMax random entries, adding each pick's points and delay. It starts over whenever
    /// the points pass 7 or an exhausted entry is found. For example, picks costing 3, 3 and 2
    /// reach 8, so the plan is dropped and redrawn with a fresh randomMax.
    /// </summary>
    private void RandomList()
    {
        if (_isOver)
        {
            return;
        }

        if (_currentBornEnemyList.Count > 0)
        {
            int randomMax = LoadConfigTool.instance.CurrentSceneConfig.GetRandomNum();

            //唯獨4有哥布林全部召喚時，點數不足導致for后無出場
            if (_currentBornEnemyList.Count == 1 && _currentBornEnemyList[0].totalNum == 1)
            {
                randomMax = 1;
            }

            int totalPoint = 0;
            _bTime = 0.0f;
            for (int i = 0; i < randomMax; i++)
            {
                int num = UnityEngine.Random.Range(0, _currentBornEnemyList.Count);
                if (_currentBornEnemyList[num].totalNum > 0)
                {
                    // A name already planned is added again only if its entry has more than one
                    // pick left. Otherwise the draw is retried while another entry could still be
                    // picked, and is counted as spent when none can.
                    if (_currentBornList.Contains(_currentBornEnemyList[num].objName))
                    {
                        if (_currentBornEnemyList[num].totalNum > 1)
                        {
                            totalPoint += _currentBornEnemyList[num].needPoint;
                            _bTime += LoadConfigTool.instance.CurrentSceneConfig.GetSecondByPoint(_currentBornEnemyList[num].needPoint);
                            _currentBornList.Add(_currentBornEnemyList[num].objName);
                        }
                        else if (_currentBornEnemyList.Exists(e => e.totalNum != 1 || !_currentBornList.Contains(e.objName)))
                        {
                            i--;
                        }
                    }
                    else
                    {
                        totalPoint += _currentBornEnemyList[num].needPoint;
                        _bTime += LoadConfigTool.instance.CurrentSceneConfig.GetSecondByPoint(_currentBornEnemyList[num].needPoint);
                        _currentBornList.Add(_currentBornEnemyList[num].objName);
                    }

                    // Resetting i to -1 makes the loop's increment restart drawing at 0.
                    if (totalPoint > 7)
                    {
                        i = -1;
                        totalPoint = 0;
                        _bTime = 0.0f;
                        randomMax = LoadConfigTool.instance.CurrentSceneConfig.GetRandomNum();
                        _currentBornList.Clear();
                    }
                }
                else
                {
                    // An exhausted entry is removed for good and the batch is redrawn. Once the
                    // pool is empty, nothing more is planned.
                    _currentBornEnemyList.RemoveAt(num);
                    if (_currentBornEnemyList.Count > 0)
                    {
                        i = -1;
                        totalPoint = 0;
                        _bTime = 0.0f;
                        randomMax = LoadConfigTool.instance.CurrentSceneConfig.GetRandomNum();
                        if (_currentBornEnemyList.Count == 1 && _currentBornEnemyList[0].totalNum == 1)
                        {
                            randomMax = 1;
                        }

                        _currentBornList.Clear();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each planned name, takes one pick from the first entry with that name and spawns its
    /// team. It then clears the plan and plans the next batch.
    /// </summary>
    private void RandomBorn()
    {
        if (_isOver)
        {
            return;
        }

        if (_currentBornList.Count > 0)
        {
            for (int i = 0; i < _currentBornList.Count; i++)
            {
                for (int j = 0; j < _currentBornEnemyList.Count; j++)
                {
                    if (_currentBornEnemyList[j].objName.Equals(_currentBornList[i]))
                    {
                        _currentBornEnemyList[j].totalNum--;
                        Born(_currentBornEnemyList[j].objName, _currentBornEnemyList[j].teamNum);
                        break;
                    }
                }
            }
        }
        _currentBornList.Clear();
        RandomList();
    }

    /// <summary>
    /// Spawns num units at bornPos, each with a random z offset in [-7, 8) and a smoke effect.
    /// Units still tagged Death are revived, while others get their stats from the scene config.
    /// All are tracked until they die.
    /// </summary>
    private void Born(string objName, int num)
    {
        for (int i = 0; i < num; i++)
        {
            Vector3 insVect3 = new Vector3(bornPos.transform.position.x, bornPos.transform.position.y, bornPos.transform.position.z + UnityEngine.Random.Range(-7.0f, 8.0f));
            PoolManager.Pools["Effect"].Spawn("BornSmoke", insVect3, Quaternion.identity);
            GameObject enemy = UnitPoolManagerTool.instance.SpawnUnit(objName, insVect3).gameObject;
            enemy.GetComponent<UnitBase>().defaultTarget = defaultTarget;
            if (enemy.tag.Equals("Death"))
            {
                enemy.GetComponent<UnitBase>().Respawn();
            }
            else
            {
                float health;
                float damage;
                float attackRange;
                float speed;
                float attackSpeed;
                LoadConfigTool.instance.GetCurrentSceneUnitAttribute(objName, out health, out damage, out attackRange, out speed, out attackSpeed);
                enemy.GetComponent<UnitBase>().SetupData(health, damage, attackRange, speed, attackSpeed);
            }

            _enemyCurrentList.Add(enemy);
        }
    }

    /// <summary>
    /// Counts tracked enemies whose object name contains armyId and compares against the scene
    /// limit. For example, 4 matching units against a limit of 4 gives true.
    /// </summary>
    private bool IsNumOverThan(string armyId)
    {
        int currentEnemyNum = 0;
        for (int j = 0; j < _enemyCurrentList.Count; j++)
        {
            if (_enemyCurrentList[j].name.Contains(armyId))
            {
                currentEnemyNum++;
            }
        }

        if (currentEnemyNum >= LoadConfigTool.instance.CurrentSceneConfig.GetEnemyLimitNum(armyId))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loop-only entries join the random pool, and once-only entries spawn one team. Entries with
    /// both flags spawn a team every timeForActive seconds until totalNum runs out. For example,
    /// timeForActive 10 with totalNum 3 spawns at 10, 20 and 30, and the entry is dropped at 40.
    /// </summary>
    private void CheckWaitForActiveList()
    {
        if (_isOver)
        {
            return;
        }
        if (_waitForActiveEnemyList.Count > 0)
        {
            List<BornObj> removeList = new List<BornObj>();
            for (int i = 0; i < _waitForActiveEnemyList.Count; i++)
            {
                if (_waitForActiveEnemyList[i].startTime <= _aTime)
                {
                    if (_waitForActiveEnemyList[i].isWaitForActiveLoop && !_waitForActiveEnemyList[i].isWaitForActiveOnce)
                    {
                        _currentBornEnemyList.Add(_waitForActiveEnemyList[i]);
                        removeList.Add(_waitForActiveEnemyList[i]);
                    }
                    else if (_waitForActiveEnemyList[i].isWaitForActiveOnce && !_waitForActiveEnemyList[i].isWaitForActiveLoop)
                    {
                        Born(_waitForActiveEnemyList[i].objName, _waitForActiveEnemyList[i].teamNum);
                        removeList.Add(_waitForActiveEnemyList[i]);
                    }
                    else if (_waitForActiveEnemyList[i].isWaitForActiveLoop && _waitForActiveEnemyList[i].isWaitForActiveOnce)
                    {
                        if (_waitForActiveEnemyList[i].totalNum > 0)
                        {
                            _waitForActiveEnemyList[i].totalNum--;
                            Born(_waitForActiveEnemyList[i].objName, _waitForActiveEnemyList[i].teamNum);
                            _waitForActiveEnemyList[i].startTime += _waitForActiveEnemyList[i].timeForActive;
                        }
                        else
                        {
                            removeList.Add(_waitForActiveEnemyList[i]);
                        }
                    }
                }
            }

            // Removal waits until after the scan so the indices used above stay valid.
            for (int i = 0; i < removeList.Count; i++)
            {
                _waitForActiveEnemyList.Remove(removeList[i]);
            }
            removeList.Clear();
            // _aTime advances only while timed entries are waiting and the manager is active.
            _aTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Stops planning and spawning, while Update keeps pruning dead enemies.
    /// </summary>
    public void GameOver()
    {
        _isOver = true;
    }
}
