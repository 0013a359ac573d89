/*
 * Revives dead units near this object. Each active collider on deadLayer within 25 units that is
 * tagged Death gets a UnitBase Respawn and an Animator Respawn trigger where those components
 * exist, plus a pooled effect at its position.
 */
using UnityEngine;
using PathologicalGames;

public class RasieAllDead : MonoBehaviour
{
    public LayerMask deadLayer;

    private Collider[] _deadArray;
    private Transform _myTransf;

    private void Awake()
    {
        _myTransf = transform;
    }

    public void RasieDead()
    {
        _deadArray = Physics.OverlapSphere(_myTransf.position, 25f, deadLayer.value);
        for (int i = 0; i < _deadArray.Length; i++)
        {
            // Only active objects still tagged Death qualify. A unit missing UnitBase or Animator
            // still gets the remaining steps and the effect.
            if (_deadArray[i].tag.Equals("Death") && _deadArray[i].gameObject.activeInHierarchy)
            {
                UnitBase unitObj = _deadArray[i].GetComponent<UnitBase>();
                if (unitObj != null)
                {
                    unitObj.Respawn();
                }

                Animator animObj = _deadArray[i].GetComponent<Animator>();
                if (animObj != null)
                {
                    animObj.SetTrigger("Respawn");
                }

                PoolManager.Pools["Effect"].Spawn("RasieDeadEffect", _deadArray[i].transform.position, Quaternion.identity);
            }
        }
    }
}
