/*
 * Runs an endless coroutine that cycles one particle prefab through a named pool in three ways:
 * left to finish and auto-despawn, despawned on a 2 second timer, and spawned with no wait
 * afterwards. Each round begins with a spawnInterval pause.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
    #region Inspector
    public string particlesPoolName;
    public ParticleSystem particleSystemPrefab;

    public float spawnInterval = 0.25f;
    #endregion


    #region Unity
    IEnumerator Start()
    {
        SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];

        ParticleSystem prefab = particleSystemPrefab;
        // Spawn position and rotation are taken from the prefab asset's own transform, not from
        // this object.
        Vector3 prefabXform = particleSystemPrefab.transform.position;
        Quaternion prefabRot = particleSystemPrefab.transform.rotation;

        while (true)
        {
            yield return new WaitForSeconds(spawnInterval);

            // Spawn and let particles fully run, they will be auto-despawned
            ParticleSystem emitter = particlesPool.Spawn(prefab, 
                prefabXform, prefabRot);

            // IsAlive(true) also counts child systems. Because it is polled every 3 seconds, the
            // next step can start up to 3 seconds after the emitter actually stops.
            while (emitter.IsAlive(true))
                yield return new WaitForSeconds(3f);


            // Spawn and despawn after 2 seconds
            ParticleSystem inst = particlesPool.Spawn(prefab, 
                prefabXform, prefabRot);

            // The despawn is scheduled and does not block, so the 2 second wait below is what
            // keeps the next spawn from starting before it.
            particlesPool.Despawn(inst.transform, 2f);

            yield return new WaitForSeconds(2);

            // Spawn and let repeat curve complete
            particlesPool.Spawn(prefab, prefabXform, prefabRot);
        }
    }
    #endregion
}
