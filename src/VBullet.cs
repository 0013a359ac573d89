/*
 * A projectile. setTarget records the damage and the target and starts the flight. Each Update
 * moves speed times deltaTime along the line from the start to the target's latest live position,
 * lifted into an arc unless isLine. On arrival, Boom damages the single target, or every Heath
 * within boomRadius on the attack layer, then returns the bullet to the Bullet pool.
 */
using UnityEngine;

public class VBullet : MonoBehaviour {

	public float speed=20;
	public float arcHeight=3;
	public float boomRadius=3;

	private GameObject _target;
	private float _damage;
	private bool _single;
	private LayerMask _attackLayer;
	private bool _isLine;

	private Vector3 _startPos;
	private Vector3 _targetPos;
	private float _flyDis;
	private bool _isActive;

	//transf
	private Transform _myTransf;

	void Awake(){
		_myTransf=transform;
	}

	public void setTarget(GameObject target,float damage,bool single,LayerMask attackLayer,bool isLine){
		_target=target;
		_damage=damage;
		_single=single;
		_attackLayer=attackLayer;
		_isLine=isLine;
		_startPos=_myTransf.position;
		_targetPos=target.transform.position;
		_flyDis=0;
		_isActive=true;
	}

	void Update(){
		if(!_isActive){
			return;
		}

		if(_target!=null&&_target.activeInHierarchy&&!_target.tag.Equals("Death")){
			_targetPos=_target.transform.position;
		}else{
			_target=null;
		}

		_flyDis+=speed*Time.deltaTime;
		float dis=Vector3.Distance(_startPos,_targetPos);
		if(_flyDis>=dis){
			_myTransf.position=_targetPos;
			Boom();
			return;
		}

		float t=_flyDis/dis;
		Vector3 pos=Vector3.Lerp(_startPos,_targetPos,t);
		if(!_isLine){
			// Gives a parabola that peaks midway. With the default arcHeight of 3, t = 0.5 gives 3
			// * 4 * 0.5 * 0.5 = 3, and the lift is 0 at both ends.
			pos.y+=arcHeight*4*t*(1-t);
		}
		_myTransf.position=pos;
	}

	void Boom(){
		_isActive=false;

		if(_single){
			if(_target!=null){
				_target.GetComponent<Heath>().HitAmour(_damage);
			}
		}else{
			Collider[] enemyArray=Physics.OverlapSphere(_targetPos,boomRadius,_attackLayer.value);
			for(int i=0;i<enemyArray.Length;i++){
				Heath heath=enemyArray[i].GetComponent<Heath>();
				if(heath!=null){
					heath.HitAmour(_damage);
				}
			}
		}

		PathologicalGames.PoolManager.Pools["Bullet"].Despawn(_myTransf);
	}
}
