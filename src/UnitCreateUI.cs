/*
 * A spawn button for one unit type in battle. SetupData must run first: it loads cost, count and
 * stats from config, takes health and damage for the player's unlocked level, and enables the
 * button. Each frame, Update compares the HUD manager's current points with the cost, filling the
 * cooldown mask and playing a brief scale pop when the button becomes affordable. InstanceObj
 * spends the points and spawns num units with smoke at randomized positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitCreateUI : MonoBehaviour {

	public Image unitIcon;
	public Image cooldownMask;
	public Text pointText;

	public int needPoint=5;
	public int num=1;
	public string objName;

	private bool _isCoolDown;

	private HUDManager _manager;
	private bool _isActive;

	//transf
	private Transform _myTransf;

	//Shake
	private bool _showShake;
	private bool _isShowShake;
	private Vector3 _defaultScale=Vector3.one;
	private Vector3 _largeScale=new Vector3(1.2f,1.2f,1.2f);
	private float _shakeTime=0.25f;
	private float _startShakeTime;

	//Unit data
	private float _unitHealth;
	private float _unitDamage;
	private float _unitAttackRange;
	private float _unitSpeed;
	private float _unitAttackSpeed;

	void Awake(){
		_myTransf=transform;
	}

	public void SetupData(HUDManager hudManager,string objName){
		_manager=hudManager;
		this.objName=objName;
		needPoint=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].needPoint;
		num=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].num;
		
		// The unlocked value works as a 1-based level, so level 1 reads index 0 of the health and
		// damage arrays.
		_unitHealth=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].health[PlayerSaveManager.instance.PlayerSave.unlockedArmy[objName]-1];
		_unitDamage=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].damage[PlayerSaveManager.instance.PlayerSave.unlockedArmy[objName]-1];
		_unitAttackRange=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].attackRange;
		_unitSpeed=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].speed;
		_unitAttackSpeed=LoadConfigTool.instance.dataHolder.unitConfig.unit[objName].attackSpeed;

		unitIcon.sprite=TextureUISpriteTool.instance.GetHumanUnitIcon(objName);
		pointText.text=needPoint.ToString();

		_isActive=true;
	}

	void Update(){
		if(!_isActive){
			return;
		}
		
		// _showShake is armed while points are short; the first affordable frame starts the pop
		// and disarms it, so the pop plays once each time points reach the cost.
		if(_manager.CurrentPoint>=needPoint){
			_isCoolDown=false;
			cooldownMask.fillAmount=0;
			
			if(_showShake){
				if(!_isShowShake){
					_startShakeTime=0;
					_isShowShake=true;
				}
				_showShake=false;
			}
		}else{
			_isCoolDown=true;
			_showShake=true;
			// The mask covers the missing share of points: 2 of 5 points gives a fillAmount of 1 -
			// 0.4 = 0.6.
			cooldownMask.fillAmount=1-((float)_manager.CurrentPoint)/needPoint;
		}
		
		if(_isShowShake){
			if(_startShakeTime>=_shakeTime){
				_myTransf.localScale=_defaultScale;
				_isShowShake=false;
			}else{
				// Scale eases from 1.2 back to 1 over 0.25 s.
				_myTransf.localScale=Vector3.Lerp(_largeScale,_defaultScale,_startShakeTime/_shakeTime);
				_startShakeTime+=Time.deltaTime;
			}
		}
	}

	public void InstanceObj(){
		if(!_isActive){
			return;
		}
		
		// Spending depends on the flag Update set on its most recent run.
		if(_isCoolDown){
			return;
		}
		
		_manager.CostPoint(needPoint);

		for (int i=0; i<num; i++) {
			// Units are spread along z only; float Random.Range includes both ends, so the offset
			// runs from -7 to 8.
			Vector3 pos=new Vector3(_manager.bornPos.position.x,_manager.bornPos.position.y,_manager.bornPos.position.z+Random.Range(-7f,8f));

			PathologicalGames.PoolManager.Pools["Effect"].Spawn("BornSmoke",pos,Quaternion.identity);	

			Transform trans=UnitPoolManagerTool.instance.SpawnUnit(objName,pos);
			trans.GetComponent<UnitBase>().defaultTarget=_manager.defaultTarget;
			trans.GetComponent<UnitBase>().SetupData(_unitHealth,_unitDamage,_unitAttackRange,_unitSpeed,_unitAttackSpeed);

			// Pooled units tagged Death are revived with Respawn after their stats are set.
			if(trans.tag.Equals("Death")){
				trans.GetComponent<UnitBase>().Respawn();
			}
		}
	}
}
