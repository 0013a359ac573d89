using UnityEngine;

/// <summary>
/// Substitue support.
/// </summary>
public class SubstituteSupport : SupportSkillBase
{
	/// <summary>
	/// The anim.
	/// </summary>
	public Animator anim;
	/// <summary>
	/// The on hit effect pool name.
	/// </summary>
	public string hitEffectName;

	/// <summary>
	/// Find all units in range.
	/// </summary>
	Collider[] _enemyArray;
	/// <summary>
	/// My transform.
	/// </summary>
	private Transform _myTransf;

	/// <summary>
	/// Set up this instance.
	/// </summary>
	public override void OnSetup ()
	{
		if(_myTransf == null){
			
			_myTransf = transform;	
		}

		//avoid enemy attack the new unit not move problem
		gameObject.tag = "Untagged";

		//init 
		OnCycleEvent();
	}

	/// <summary>
	/// Raises the hit event.
	/// </summary>
	public void OnHit(){
		
		//trigger hit ani
		anim.SetTrigger("Hit");
		
		//spawn effect
		PathologicalGames.PoolManager.Pools["Effect"].Spawn(hitEffectName, _myTransf.position + Vector3.up, Quaternion.identity);	
	}

	/// <summary>
	/// Raises the life over event.
	/// </summary>
	public override void OnLifeOver ()
	{
		gameObject.tag = "Death";
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Invoke each cycle.
	/// </summary>
	public override void OnCycleEvent ()
	{
		_enemyArray = Physics.OverlapSphere(_myTransf.position, rangeBox.x, attackLayer.value);

		for(int i = 0; i < _enemyArray.Length; i ++){
			
			if(_enemyArray[i].gameObject.tag != "Death"){
				
				_enemyArray[i].GetComponent<UnitBase>().Target = gameObject;	
			}
		}
	}
}
