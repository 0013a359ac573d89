using UnityEngine;

/// <summary>
/// Thunder magic single support.
/// </summary>
public class ThunderMagicSingleSupport : SupportSkillBase
{
	/// <summary>
	/// The thunder effect pool name.
	/// </summary>
	public string thunderEffectName = "ThunderSingle";
	/// <summary>
	/// The effect voice pool name.
	/// </summary>
	public string effectVoiceName = "ThunderSingle";

	/// <summary>
	/// Find all units in range.
	/// </summary>
	private Collider[] _enemyArray;
	/// <summary>
	/// My transform.
	/// </summary>
	private Transform _myTransf;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void OnStart ()
	{
		_myTransf = transform;	
	}

	/// <summary>
	/// Raises the cycle event.
	/// </summary>
	public override void OnCycleEvent ()
	{
		_enemyArray = Physics.OverlapSphere(_myTransf.position, rangeBox.x, attackLayer.value);

		//init nearest distance 
		float mostNearest = 100.0f;
		GameObject targetObj = null;

		for(int i = 0; i < _enemyArray.Length; i ++){
			
			if(!_enemyArray[i].tag.Equals("Death")){
				
				float newDistance = Vector3.Distance (_myTransf.position, _enemyArray[i].transform.position);
				if(newDistance <= mostNearest){
					
					mostNearest = newDistance;
					targetObj = _enemyArray[i].gameObject;
				}
			}		
		}

		//if has target 
		if(targetObj != null){
			
			Heath health = targetObj.GetComponent<Heath>();	
			if(health != null){
				
				health.HitDirect(damage);	
			}
			
			//spawn effect
			PathologicalGames.PoolManager.Pools["Effect"].Spawn(thunderEffectName, targetObj.transform.position, Quaternion.identity);
			//spawn voice
			PathologicalGames.PoolManager.Pools["AudioPool"].Spawn(effectVoiceName, targetObj.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Raises the life over event.
	/// </summary>
	public override void OnLifeOver ()
	{
		gameObject.SetActive(false);
	}
}
