/*
 * Deals damage once to each collider with a Heath component within rangeBox.x of this object on
 * the attack layers. Colliders without Heath are skipped.
 */
using UnityEngine;

public class FireBombSupport : SupportSkillBase
{
    private Collider[] _enemyArray;
    private Transform _myTransf;

    public override void OnStart()
    {
        _myTransf = transform;
    }

    public override void Attack()
    {
        _enemyArray = Physics.OverlapSphere(_myTransf.position, rangeBox.x, attackLayer.value);
        for (int i = 0; i < _enemyArray.Length; i++)
        {
            Heath enemyHP = _enemyArray[i].GetComponent<Heath>();
            if (enemyHP != null)
            {
                enemyHP.HitDirect(damage);
            }
        }
    }
}
