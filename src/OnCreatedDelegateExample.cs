/*
 * Registers a callback in Awake that logs the pool's name when the pool named "Audio" is created.
 */
using UnityEngine;
using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour
{
    #region Unity Methods

    void Awake()
    {
        PoolManager.Pools.AddOnCreatedDelegate( "Audio", RunMe );
    }

    #endregion


    public void RunMe( SpawnPool pool )
    {
        Debug.Log( "Delegate ran for pool " + pool.poolName );
    }
}
