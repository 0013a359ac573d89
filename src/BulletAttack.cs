/// <summary>
/// Spawns a pooled projectile from the "Bullet" pool at the sibling UnitBase's bulletBornPos and
/// hands it the target, the unit's damage and its attack layer, but only if the target is still
/// within reach.
/// </summary>
public class BulletAttack : UnityEngine.MonoBehaviour {
    public bool boomBullet;

    public bool isLine;

    public string bulletName;

    private UnitBase _myUnitBase;

    private UnityEngine.Transform _myTransf;

    private void Awake() {
        _myTransf = base.transform;
        _myUnitBase = base.GetComponent<UnitBase>();
    }

    public void AttackEvent(UnityEngine.GameObject target) {
        float distance = 0f;
        if (target.tag == "Building") {
            distance = UnityEngine.Vector3.Distance(_myTransf.position, target.transform.position);
            // Buildings are measured to their edge: half the BoxCollider's x size is subtracted,
            // so a centre distance of 5 with size.x 4 counts as 3.
            distance = distance - target.GetComponent<UnityEngine.BoxCollider>().size.x / 2f;
        } else {
            distance = UnityEngine.Vector3.Distance(_myTransf.position, target.transform.position);
        }
        if (distance >= _myUnitBase.attackRange + 1f) {
            return;
        }
        UnityEngine.Transform bullet = PathologicalGames.PoolManager.Pools["Bullet"].Spawn(bulletName, _myUnitBase.bulletBornPos.position, UnityEngine.Quaternion.identity);
        bullet.GetComponent<VBullet>().setTarget(target, _myUnitBase.damage, !boomBullet, _myUnitBase.attackLayer, isLine);
    }
}
