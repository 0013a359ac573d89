/*
 * Runs the battle's spend points. Start takes the starting value from the game config, adds one
 * UnitCreateUI per saved selected army id, and plays a pending reward video once, clearing its
 * flag first. Update then refills pointUp per second up to pointMax, and CostPoint subtracts.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {

	public Transform bornPos;
	public GameObject defaultTarget;

	public GameObject unitCreateUIPref;
	public GameObject unitCreateUIParent;

	private GameConfigDataHolder _config;
	private float _point;

	public int CurrentPoint{
		// The cast truncates, so 4.9 points read as 4.
		get{ return (int)_point; }
	}

	void Start(){
		_config=LoadConfigTool.instance.dataHolder.gameConfig;
		_point=_config.currentPoint;

		foreach(string id in PlayerSaveManager.instance.PlayerSave.selectArmyList){
			GameObject obj=PlayerSaveManager.instance.AddChild(unitCreateUIParent,unitCreateUIPref);
			obj.name=id;
			obj.GetComponent<UnitCreateUI>().SetupData(this,id);
		}

		if(PlayerSaveManager.instance.IsNeedShowRewardVideo){
			PlayerSaveManager.instance.IsNeedShowRewardVideo=false;
			ADManagerTool.instance.ShowRewardVideo(finished=>{});
		}
	}

	void Update(){
		if(_point<_config.pointMax){
			_point=Mathf.Min(_point+_config.pointUp*Time.deltaTime,_config.pointMax);
		}
	}

	public void CostPoint(int point){
		_point-=point;
	}
}
