/*
 * Damages each Heath collider inside a box around this object, once at setup and again on every
 * cycle event, and deactivates the object when its life ends.
 */
using UnityEngine;

public class FireWallSupport : SupportSkillBase
{
    private Collider[] _enemyArray;
    private Transform _myTransf;

    public override void OnSetup()
    {
        if (_myTransf == null)
        {
            _myTransf = transform;
        }

        OnCycleEvent();
    }

    public override void OnCycleEvent()
    {
        // OverlapBox takes half extents, so the box is 2 * rangeBox.x wide, 2 tall and 2 *
        // rangeBox.y deep, turned with the object.
        Vector3 size = new Vector3(rangeBox.x, 1, rangeBox.y);
        _enemyArray = Physics.OverlapBox(_myTransf.position, size, _myTransf.rotation, attackLayer.value);
        for (int i = 0; i < _enemyArray.Length; i++)
        {
            Heath enemyHP = _enemyArray[i].GetComponent<Heath>();
            if (enemyHP != null)
            {
                enemyHP.HitDirect(damage);
            }
        }
    }

    public override void OnLifeOver()
    {
        gameObject.SetActive(false);
    }
}
