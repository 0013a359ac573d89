using System.Collections;
using UnityEngine;

public class UnitBase : MonoBehaviour {
    public float damage = 3f;

    public float attackRange = 2f;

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

    private float _mcTime;

    private float _sTime;

    private bool _isSkill;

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
            if (this._pTime <= 0f) {
                this._isParalysis = false;
            } else {
                this._pTime -= Time.deltaTime;
                return;
            }
        }

        if (this.hasCycleSkill)
        {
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

        if (this._target == null) {
            this._isLocked = false;
            Collider[] array = Physics.OverlapSphere(this._myTransf.position, 15f, this.attackLayer.value);
            float num = 100f;
            GameObject gameObject = null;
            GameObject gameObject2 = null;
            if (array != null && array.Length > 0) {
                for (int i = 0; i < array.Length; i++) {
                    if (!array[i].tag.Equals("Death")) {
                        if (array[i].tag.Equals("Building")) {
                            if (!(gameObject != null)) {
                                float num2 = Vector3.Distance(this._myTransf.position, array[i].transform.position);
                                if (num2 < num) {
                                    num = num2;
                                    gameObject2 = array[i].gameObject;
                                }
                            }
                        }
                        else {
                            if (gameObject2 != null) {
                                num = 100f;
                                gameObject2 = null;
                            }
                            float num2 = Vector3.Distance(this._myTransf.position, array[i].transform.position);
                            if (num2 < num) {
                                num = num2;
                                gameObject = array[i].gameObject;
                            }
                        }
                    }
                }
                if (gameObject != null) {
                    this._target = gameObject;
                } else
                if (gameObject2 != null) {
                    this._target = gameObject2;
                }
                if (this._target != null) {
                    this.MoveTo(this._target.transform.position);
                    return;
                }
            }
            if (this.defaultTarget != null) {
                this.MoveTo(this.defaultTarget.transform.position);
            } else {
                this._unitMoveTool.StopMove();
            }
        } else {
            if (this._target.tag.Equals("Death")) {
                this._target = null;
                return;
            }
            float num = 0f;
            if (this._target.tag == "Building") {
                Collider[] array2 = Physics.OverlapSphere(this._myTransf.position, this.attackRange, this.attackLayer.value);
                if (array2 != null && array2.Length > 0) {
                    float num3 = 100f;
                    for (int i = 0; i < array2.Length; i++) {
                        if (!array2[i].tag.Equals("Death")) {
                            if (array2[i].tag.Equals("Building")) {
                                continue;
                            }
                            float num4 = Vector3.Distance(this._myTransf.position, array2[i].transform.position);
                            if (num4 < num3) {
                                num3 = num4;
                                this._target = array2[i].gameObject;
                            }
                        }
                    }
                }
            }
            if (this._target.tag == "Building") {
                num = Vector3.Distance(this._myTransf.position, this._target.transform.position);
                num = num - this._target.GetComponent<BoxCollider>().size.x / 2f;
            } else {
                num = Vector3.Distance(this._myTransf.position, this._target.transform.position);
            }
            if (num < this.attackRange) {
                if (this._unitMoveTool.isMoving) {
                    this._unitMoveTool.StopMove();
                }
                else {
                    Vector3 vector2 = this._target.transform.position - this._myTransf.position;
                    Vector3 forward = Vector3.ProjectOnPlane(vector2, this._myTransf.TransformDirection(Vector3.up));
                    this._myTransf.rotation = Quaternion.Slerp(this._myTransf.rotation, Quaternion.LookRotation(forward, this._myTransf.up), this._unitMoveTool.turningSpeed * Time.deltaTime);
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
                if (this._mcTime <= 0f) {
                    Collider[] array3 = Physics.OverlapSphere(this._myTransf.position, this.attackRange + 1f, this.attackLayer.value);
                    if (array3 != null && array3.Length > 0) {
                        float num5 = Vector3.Distance(this._myTransf.position, this._target.transform.position);
                        for (int k = 0; k < array3.Length; k++) {
                            if (!array3[k].tag.Equals("Death")) {
                                float num6 = Vector3.Distance(this._myTransf.position, array3[k].transform.position);
                                if (num6 < num5) {
                                    num5 = num6;
                                    this._target = array3[k].gameObject;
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
        if (!this._isDeath) {
		    base.StartCoroutine(this.WaitForDeath());
        }
	}

	private IEnumerator WaitForDeath() {
        this._isDeath = true;
        yield return new WaitForSeconds(4f);
        if (this._isDeath) {
          this._myTransf.position = new Vector3(-100, -100, -100);
          PathologicalGames.PoolManager.Pools["Unit"].Despawn(this._myTransf);
        }
	}

    public void SetupData(float health, float damage, float attackRange, float speed, float attackSpeed) {
        this.attackRange = attackRange;
        this._unitMoveTool.SetSpeed(speed);
        base.GetComponent<Heath>().SetupData(health);
        this.damage = damage;
        this.attackSpeed = attackSpeed;
        this._aTime = attackSpeed;
  }

    public void Respawn() {
		base.GetComponent<Heath>().Respawn();
		base.gameObject.tag = "Untagged";
		this._unitMoveTool.canMove = true;
        this._isDeath = false;
    }

    private void Attack() {
      if (this._target != null) {
        this.attackEvent.Invoke(this._target);
      }
    }

    private void Skill() {
        this.skillEvent.Invoke(this._target);
    }

    private void SkillOver() {
        if (this.skillEffectObj != null) {
            this.skillEffectObj.SetActive(false);
        }
        this._isSkill = false;
    }
}
