using UnityEngine;

/// <summary>
/// Thunder magic support.
/// </summary>
public class ThunderMagicSupport : SupportSkillBase
{
	/// <summary>
	/// The paralysis time.
	/// </summary>
	public float paralysisTime = 1;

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

		for(int i = 0; i < _enemyArray.Length; i ++){
			
			//add damage to the unit
			Heath health = _enemyArray[i].GetComponent<Heath>();	
			if(health != null){
				
				health.HitDirect(damage);	
			}

			//set paralysis
			if(paralysisTime > 0){
				
				UnitBase unit = _enemyArray[i].GetComponent<UnitBase>();	
				if(unit != null){
					
					unit.Paralysis(paralysisTime);	
				}
			}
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
