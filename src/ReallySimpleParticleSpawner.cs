/*
 * Spawns the particle prefab at this object's position and rotation every spawnInterval seconds,
 * for as long as the component runs.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour {
	#region Inspector
	public string poolName;
	public ParticleSystem prefab;

	public float spawnInterval = 1f;
	#endregion
	
	
	#region Unity
	void Start() {
		StartCoroutine( ParticleSpawner() );
	}

	// Spawn a ParticleSystem every spawnInterval seconds	
	IEnumerator ParticleSpawner() {
		while( true ) 
		{
            // The pool is looked up by name on every pass. The first spawn happens before any
            // wait, so the pool must already exist when Start runs.
            PoolManager.Pools[poolName].Spawn( prefab, transform.position, transform.rotation );
			
			yield return new WaitForSeconds( spawnInterval );
		}
	}
	#endregion
}
