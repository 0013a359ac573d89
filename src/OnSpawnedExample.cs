/*
 * Logs this object's name and its pool's name whenever the pool spawns or despawns it. PoolManager
 * delivers these as messages, so nothing in this code calls them directly.
 */
using UnityEngine;
using PathologicalGames;

public class OnSpawnedExample : MonoBehaviour
{
	#region PoolOptions Received Notifications 
	void OnSpawned( SpawnPool pool )
	{
        Debug.Log( string.Format( "OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", this.name, pool.poolName ) );
    }

	void OnDespawned( SpawnPool pool )
	{
        Debug.Log( string.Format( "OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", this.name, pool.poolName ) );
	}
	#endregion
}
