/*
 * Spawns a unit by prefab name from the "Unit" pool, unrotated, through the static instance.
 */
using UnityEngine;

public class UnitPoolManagerTool : MonoBehaviour {

	public static UnitPoolManagerTool instance;

	void Awake(){
		instance=this;
	}

	public Transform SpawnUnit(string id,Vector3 position){
		return PathologicalGames.PoolManager.Pools["Unit"].Spawn(id,position,Quaternion.identity);
	}
}
