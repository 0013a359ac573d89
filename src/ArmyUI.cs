/*
 * A selectable army slot: SetId picks its icon by id, and ShowShake(true) makes Update pulse the
 * scale from 1.2 back to 1 over each 0.25 s, looping. OnClick passes the id to the manager's
 * Replace only while it shakes, and ShowShake(false) snaps the scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmyUI : MonoBehaviour {

	public Image icon;

	private SelectArmyManagerUI _manager;
	private string _id=string.Empty;

	//transf
	private Transform _myTransf;

	//Shake
	private bool _isShowShake;
	private Vector3 _defaultScale=Vector3.one;
	private Vector3 _largeScale=new Vector3(1.2f,1.2f,1.2f);
	private float _shakeTime=0.25f;
	private float _startShakeTime;

	public void SetupData(SelectArmyManagerUI manager,int type){
		_manager=manager;
		_myTransf=transform;
	}

	public void SetId(string id){
		_id=id;
		// Ids containing "H0" look among the human unit icons; any other id looks among the
		// support skill icons.
		if(_id.Contains("H0")){
			icon.sprite=TextureUISpriteTool.instance.GetHumanUnitIcon(_id);
		}else{
			icon.sprite=TextureUISpriteTool.instance.GetSupportSkillIcon(_id);
		}
	}

	public void ShowSelf(bool isActive){
		gameObject.SetActive(isActive);
	}

	public void ShowShake(bool isShow){
		_isShowShake=isShow;
		_startShakeTime=0;
		if(!isShow){
			_myTransf.localScale=_defaultScale;
		}
	}

	void Update(){
		if(_isShowShake){
			if(_startShakeTime>=_shakeTime){
				_startShakeTime=0;
			}
			_myTransf.localScale=Vector3.Lerp(_largeScale,_defaultScale,_startShakeTime/_shakeTime);
			_startShakeTime+=Time.deltaTime;
		}
	}

	public void OnClick(){
		if(_isShowShake){
			_manager.Replace(_id);
		}
	}
}
