/*
 * On death, spawns the effect named by boomName from the "Effect" pool at this position, then
 * destroys the building.
 */
using UnityEngine;
using PathologicalGames;

public class Building : MonoBehaviour
{
    public string boomName;

    public void OnDeath()
    {
        PoolManager.Pools["Effect"].Spawn(boomName, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
