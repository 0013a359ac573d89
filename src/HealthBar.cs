/*
 * Keeps a bar over a target. LateUpdate places it at the target plus offset, Hit sets the fill to
 * health over MaxHealth, and DestorySelf drops the target and despawns the bar to the UI pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

	public Image fillImage;
	public Vector3 offset=new Vector3(0,3,0);

	private Transform _target;
	private Heath _heath;

	//transf
	private Transform _myTransf;

	void Awake(){
		_myTransf=transform;
	}

	public void SetupData(Transform target,Heath heath){
		_target=target;
		_heath=heath;
		fillImage.fillAmount=1;
		LateUpdate();
	}

	void LateUpdate(){
		if(_target!=null){
			_myTransf.position=_target.position+offset;
		}
	}

	public void Hit(){
		fillImage.fillAmount=_heath.health/_heath.MaxHealth;
	}

	public void DestorySelf(){
		_target=null;
		PathologicalGames.PoolManager.Pools["UI"].Despawn(_myTransf);
	}
}
