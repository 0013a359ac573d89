/*
 * Runs one unit's behaviour each frame: finding a target, chasing it through UnitNavMeshMove,
 * turning to face it and firing the "Attack" animation trigger, plus a periodic skill, stuns and
 * death. Update advances several countdowns by Time.deltaTime and returns early while dead or
 * mid-skill, so SkillOver, Paralysis or OnDeath must clear _isSkill before the unit acts again.
 * Attack and Skill only pass the current target to the attackEvent and skillEvent listeners. Death
 * tags the object "Death" so scans ignore it, and a coroutine returns it to the "Unit" pool four
 * seconds later unless Respawn runs first.
 */
using System.Collections;
using UnityEngine;

public class UnitBase : MonoBehaviour {
    public float damage = 3f;

    public float attackRange = 2f;

    /// <summary>
    /// Seconds between attacks: Update fires "Attack" once _aTime reaches this value.
    /// </summary>
    public float attackSpeed = 1f;

    public Transform bulletBornPos;

    public bool hasCycleSkill;

    public float skillCycleTime = 60f;

    public GameObject skillEffectObj;

    public LayerMask attackLayer;

    public GameObject defaultTarget;

    public ObjEvent attackEvent;

    public ObjEvent skillEvent;

	private UnitNavMeshMove _unitMoveTool;

    private GameObject _target;

	private Transform _myTransf;

	private Animator _myAnim;

    private bool _isLocked;

    private bool _isDeath;

    /// <summary>
    /// Countdown to the next retarget scan while chasing; it is reset to a random 1 to 2 seconds
    /// after each scan.
    /// </summary>
    private float _mcTime;

    private float _sTime;

    private bool _isSkill;

    /// <summary>
    /// Seconds since the last attack. It keeps growing during a stun, so a freed unit can attack at
    /// once.
    /// </summary>
    private float _aTime;

    private float _pTime;

    private bool _isParalysis;

    public GameObject Target { 
        get{ 
            return (this._target); 
        } 
        set{ 
            this._target = value; 
        } 
    }

    private void Awake() {
        this._myAnim = base.GetComponent<Animator>();
        this._unitMoveTool = base.GetComponent<UnitNavMeshMove>();
        this._myTransf = base.transform;
        this._sTime = this.skillCycleTime;
    }

    private void Update() {
        // Dead or mid-skill units skip everything below, including all countdowns and the
        // animator's Speed update.
        if (this._isDeath) {
            return;
        }
        if (this._isSkill) {
            return;
        }

        this._mcTime -= Time.deltaTime;
        this._myAnim.SetFloat("Speed", this._unitMoveTool.currentSpeed);
        this._aTime += Time.deltaTime;
        if (this._isParalysis) {
            // When the stun runs out, the flag clears and the same frame goes on to the skill and
            // target logic.
            if (this._pTime <= 0f) {
                this._isParalysis = false;
            } else {
                this._pTime -= Time.deltaTime;
                return;
            }
        }

        if (this.hasCycleSkill)
        {
            // When the countdown expires, the skill starts: movement stops, and from the next
            // frame Update stays frozen until _isSkill is cleared.
            if (this._sTime <= 0f)
            {
                this._unitMoveTool.StopMove();
                this._myAnim.SetTrigger("Skill");
                this._sTime = this.skillCycleTime;
                if (this.skillEffectObj != null)
                {
                    this.skillEffectObj.SetActive(true);
                }
                this._isSkill = true;
            }
            else
            {
                this._sTime -= Time.deltaTime;
            }
        }

        // Searches within 15 units for the nearest living target, preferring any non-building over
        // buildings.
        if (this._target == null) {
            this._isLocked = false;
            Collider[] enemyArray = Physics.OverlapSphere(this._myTransf.position, 15f, this.attackLayer.value);
            float nearestDistance = 100f;
            GameObject nearestUnit = null;
            GameObject nearestBuilding = null;
            if (enemyArray != null && enemyArray.Length > 0) {
                for (int i = 0; i < enemyArray.Length; i++) {
                    if (!enemyArray[i].tag.Equals("Death")) {
                        if (enemyArray[i].tag.Equals("Building")) {
                            if (nearestUnit == null) {
                                float distance = Vector3.Distance(this._myTransf.position, enemyArray[i].transform.position);
                                if (distance < nearestDistance) {
                                    nearestDistance = distance;
                                    nearestBuilding = enemyArray[i].gameObject;
                                }
                            }
                        }
                        else {
                            // The first unit found discards the building chosen so far and
                            // restores the 100 ceiling, so it competes only with other units.
                            if (nearestBuilding != null) {
                                nearestDistance = 100f;
                                nearestBuilding = null;
                            }
                            float distance = Vector3.Distance(this._myTransf.position, enemyArray[i].transform.position);
                            if (distance < nearestDistance) {
                                nearestDistance = distance;
                                nearestUnit = enemyArray[i].gameObject;
                            }
                        }
                    }
                }
                if (nearestUnit != null) {
                    this._target = nearestUnit;
                } else
                if (nearestBuilding != null) {
                    this._target = nearestBuilding;
                }
                if (this._target != null) {
                    this.MoveTo(this._target.transform.position);
                    return;
                }
            }
            // With nothing to fight, the unit heads for defaultTarget, or halts if none is set.
            if (this.defaultTarget != null) {
                this.MoveTo(this.defaultTarget.transform.position);
            } else {
                this._unitMoveTool.StopMove();
            }
        } else {
            // A dead target is dropped, and the next frame runs a fresh search.
            if (this._target.tag.Equals("Death")) {
                this._target = null;
                return;
            }
            float targetDistance = 0f;
            // While the unit attacks a building, any living unit inside attackRange takes over as
            // the target, nearest first.
            if (this._target.tag == "Building") {
                Collider[] enemyArray = Physics.OverlapSphere(this._myTransf.position, this.attackRange, this.attackLayer.value);
                if (enemyArray != null && enemyArray.Length > 0) {
                    float nearestDistance = 100f;
                    for (int i = 0; i < enemyArray.Length; i++) {
                        if (!enemyArray[i].tag.Equals("Death")) {
                            if (enemyArray[i].tag.Equals("Building")) {
                                continue;
                            }
                            float distance = Vector3.Distance(this._myTransf.position, enemyArray[i].transform.position);
                            if (distance < nearestDistance) {
                                nearestDistance = distance;
                                this._target = enemyArray[i].gameObject;
                            }
                        }
                    }
                }
            }
            if (this._target.tag == "Building") {
                targetDistance = Vector3.Distance(this._myTransf.position, this._target.transform.position);
                targetDistance = targetDistance - this._target.GetComponent<BoxCollider>().size.x / 2f;
            } else {
                targetDistance = Vector3.Distance(this._myTransf.position, this._target.transform.position);
            }
            // In range, the first frame only stops the agent; turning and attacking start on a
            // later frame, once isMoving is false.
            if (targetDistance < this.attackRange) {
                if (this._unitMoveTool.isMoving) {
                    this._unitMoveTool.StopMove();
                }
                else {
                    Vector3 direction = this._target.transform.position - this._myTransf.position;
                    // Projecting onto the unit's own horizontal plane keeps the turn about its up
                    // axis, so height differences never tilt it.
                    Vector3 forward = Vector3.ProjectOnPlane(direction, this._myTransf.TransformDirection(Vector3.up));
                    this._myTransf.rotation = Quaternion.Slerp(this._myTransf.rotation, Quaternion.LookRotation(forward, this._myTransf.up), this._unitMoveTool.turningSpeed * Time.deltaTime);
                    // A dot product of 0.9 means within roughly 26 degrees of facing the target.
                    if (Vector3.Dot(this._myTransf.TransformDirection(Vector3.forward).normalized, forward.normalized) >= 0.9f) {
                        this._isLocked = true;
                    } else {
                      this._isLocked = false;
                    }

                    if (this._isLocked && this._aTime >= this.attackSpeed) {
                        this._aTime = 0f;
                        this._myAnim.SetTrigger("Attack");
                    }
                }
            } else {
                // Out of range: every 1 to 2 seconds, the unit looks within attackRange plus one
                // for anything living that is closer than its current target, buildings included,
                // then keeps chasing.
                if (this._mcTime <= 0f) {
                    Collider[] enemyArray = Physics.OverlapSphere(this._myTransf.position, this.attackRange + 1f, this.attackLayer.value);
                    if (enemyArray != null && enemyArray.Length > 0) {
                        float nearestDistance = Vector3.Distance(this._myTransf.position, this._target.transform.position);
                        for (int k = 0; k < enemyArray.Length; k++) {
                            if (!enemyArray[k].tag.Equals("Death")) {
                                float distance = Vector3.Distance(this._myTransf.position, enemyArray[k].transform.position);
                                if (distance < nearestDistance) {
                                    nearestDistance = distance;
                                    this._target = enemyArray[k].gameObject;
                                }
                            }
                        }
                    }
                    this._mcTime = Random.Range(1f, 2f);
                }
                this.MoveTo(this._target.transform.position);
            }
        }
    }

    /// <summary>
    /// Only a call on a living, unstunned unit cancels a running skill, plays Stun and stops
    /// movement. Every call overwrites the remaining time, so a 0.2 second hit during a 1 second
    /// stun shortens it.
    /// </summary>
    public void Paralysis(float pTime) {
        if (!this._isParalysis && !this._isDeath) {
            if (this.hasCycleSkill && this._isSkill)
            {
                this._isSkill = false;
                if (this.skillEffectObj != null)
                {
                    this.skillEffectObj.SetActive(false);
                }
            }
            this._myAnim.SetTrigger("Stun");
            this._unitMoveTool.StopMove();
            this._isParalysis = true;
        }
        this._pTime = pTime;
    }

	public void MoveTo(Vector3 targetPos) {
		this._unitMoveTool.MoveTo(targetPos);
	}

	public void OnTargetReached() {
  }

	/// <summary>
	/// The "Death" tag makes scans skip this unit and makes units targeting it drop it. Pending
	/// triggers are reset so none plays over the death animation.
	/// </summary>
	public void OnDeath() {
		this._unitMoveTool.OnDeath();
		base.gameObject.tag = "Death";
		this._myAnim.ResetTrigger("Attack");
		this._myAnim.ResetTrigger("Stun");
        if (this.hasCycleSkill) {
            this._myAnim.ResetTrigger("Skill");
        }
		this._myAnim.SetTrigger("Death");
		this._target = null;
        if (this.hasCycleSkill) {
            this._isSkill = false;
            if (this.skillEffectObj != null) {
                this.skillEffectObj.SetActive(false);
            }
        }
        // The check keeps repeated calls from starting a second despawn timer; the coroutine sets
        // _isDeath as soon as it starts.
        if (!this._isDeath) {
		    base.StartCoroutine(this.WaitForDeath());
        }
	}

	private IEnumerator WaitForDeath() {
        this._isDeath = true;
        yield return new WaitForSeconds(4f);
        // If Respawn runs within the four seconds, it clears _isDeath, so the revived unit is not
        // moved away and despawned.
        if (this._isDeath) {
          this._myTransf.position = new Vector3(-100, -100, -100);
          PathologicalGames.PoolManager.Pools["Unit"].Despawn(this._myTransf);
        }
	}

    /// <summary>
    /// Needs a Heath component on the same object. Setting _aTime to attackSpeed lets the first
    /// attack fire as soon as the unit faces a target in range.
    /// </summary>
    public void SetupData(float health, float damage, float attackRange, float speed, float attackSpeed) {
        this.attackRange = attackRange;
        this._unitMoveTool.SetSpeed(speed);
        base.GetComponent<Heath>().SetupData(health);
        this.damage = damage;
        this.attackSpeed = attackSpeed;
        this._aTime = attackSpeed;
  }

    /// <summary>
    /// Clearing _isDeath also cancels a pending despawn in WaitForDeath.
    /// </summary>
    public void Respawn() {
		base.GetComponent<Heath>().Respawn();
		base.gameObject.tag = "Untagged";
		this._unitMoveTool.canMove = true;
        this._isDeath = false;
    }

    /// <summary>
    /// Nothing is invoked when there is no target.
    /// </summary>
    private void Attack() {
      if (this._target != null) {
        this.attackEvent.Invoke(this._target);
      }
    }

    /// <summary>
    /// Unlike Attack, this invokes skillEvent even when the target is null.
    /// </summary>
    private void Skill() {
        this.skillEvent.Invoke(this._target);
    }

    /// <summary>
    /// Clearing _isSkill lets Update resume from the next frame.
    /// </summary>
    private void SkillOver() {
        if (this.skillEffectObj != null) {
            this.skillEffectObj.SetActive(false);
        }
        this._isSkill = false;
    }
}
