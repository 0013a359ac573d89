/*
 * Plays pooled audio from the SpawnPool on this same GameObject. One coroutine spawns the prefab
 * every spawnInterval seconds at a random pitch. When musicPrefab is set, a second coroutine runs
 * a fixed sequence that spawns music three times and ends each round in a different way.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
    #region Inspector
    public AudioSource prefab;
    public AudioSource musicPrefab;

    public float spawnInterval = 2f;
    #endregion

    #region Unity
    void Start()
    {
        // The pool must be fetched before either coroutine starts, because both call it on their
        // first pass.
        pool = GetComponent<SpawnPool>();

        StartCoroutine( Spawner() );

        if (musicPrefab != null)
            StartCoroutine( MusicSpawner() );
    }

    IEnumerator MusicSpawner()
    {
        AudioSource music = pool.Spawn( musicPrefab );
        yield return new WaitForSeconds( 2f );

        // This hands the first music instance back to the pool, so the next Spawn may return that
        // same object.
        pool.Despawn( music.transform );
        yield return new WaitForSeconds( 1f );

        music = pool.Spawn( musicPrefab );
        yield return new WaitForSeconds( 2f );

        // This round is only stopped, not despawned, so the instance stays out of the pool.
        music.Stop();
        yield return new WaitForSeconds( 1f );

        music = pool.Spawn( musicPrefab );
        yield return new WaitForSeconds( 2f );

        music.Stop();
    }

    // Spawn an AudioSource every spawnInterval seconds
    IEnumerator Spawner()
    {
        while (true)
        {
            AudioSource inst = pool.Spawn( prefab, transform.position, transform.rotation );
            // Range with float arguments includes both ends, so the pitch falls between 0.7 and
            // 1.4 inclusive.
            inst.pitch = UnityEngine.Random.Range( 0.7f, 1.4f );

            yield return new WaitForSeconds( spawnInterval );
        }
    }
    #endregion

    private SpawnPool pool;
}
