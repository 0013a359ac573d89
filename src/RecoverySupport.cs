using UnityEngine;

/// <summary>
/// Recovery support.
/// </summary>
public class RecoverySupport : SupportSkillBase
{
	/// <summary>
	/// The recovery effect pool name.
	/// </summary>
	public string recoveryEffectName = "Recovery";
	/// <summary>
	/// The effect voice pool name.
	/// </summary>
	public string effectVoiceName = "Recovery";

	/// <summary>
	/// Find all units in range.
	/// </summary>
	private Collider[] _enemyArray;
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

		OnCycleEvent();
	}

	/// <summary>
	/// Invoke each cycle.
	/// </summary>
	public override void OnCycleEvent ()
	{
		//find unit in range
		_enemyArray = Physics.OverlapSphere(_myTransf.position, rangeBox.x, attackLayer.value);

		for(int i = 0; i < _enemyArray.Length; i ++){
			
			if(!_enemyArray[i].tag.Equals("Death")){
				
				//add health
				Heath health = _enemyArray[i].GetComponent<Heath>();	
				if(health != null){
					
					health.HitDirect(-1 * damage);	
				}

				//spawn effect
				PathologicalGames.PoolManager.Pools["Effect"].Spawn(recoveryEffectName, _enemyArray[i].transform.position, Quaternion.identity);
				//spawn voice
				PathologicalGames.PoolManager.Pools["AudioPool"].Spawn(effectVoiceName, _enemyArray[i].transform.position, Quaternion.identity);	
			}		
		}
	}

	/// <summary>
	/// Life over.
	/// </summary>
	public override void OnLifeOver ()
	{
		gameObject.SetActive(false);
	}
}
