/// <summary>
/// Applies the sibling UnitBase's damage straight to the target's Heath, with no projectile, when
/// the target is within reach. If effectName is set, it then spawns that effect from the "Effect"
/// pool at the target.
/// </summary>
public class DirectAttack : UnityEngine.MonoBehaviour {
    private UnitBase _myUnitBase;

    private UnityEngine.Transform _myTransf;

    public string effectName = string.Empty;

    private void Awake() {
        _myTransf = base.transform;
        _myUnitBase = base.GetComponent<UnitBase>();
    }

    public void AttackEvent(UnityEngine.GameObject target) {
        float distance = 0f;
        if (target.tag == "Building") {
            distance = UnityEngine.Vector3.Distance(_myTransf.position, target.transform.position);
            distance = distance - target.GetComponent<UnityEngine.BoxCollider>().size.x / 2f;
        } else {
            distance = UnityEngine.Vector3.Distance(_myTransf.position, target.transform.position);
        }
        // This gives up only at attackRange plus one, so with attackRange 2 a hit still lands at
        // 2.9 but not at 3.0.
        if (distance >= _myUnitBase.attackRange + 1f) {
            return;
        }
        Heath heath = target.GetComponent<Heath>();
        if (heath != null) {
            heath.HitAmour(_myUnitBase.damage);
        }
        if (effectName != string.Empty) {
            PathologicalGames.PoolManager.Pools["Effect"].Spawn(effectName, target.transform.position, UnityEngine.Quaternion.identity);
        }
    }
}
