/*
 * Spins this object each frame at per-axis degrees-per-second speeds, read once in Awake, so later
 * edits have no effect.
 */
using UnityEngine;

public class RotationTools : MonoBehaviour
{
    public float xSpeed = 0;
    public float ySpeed = 0;
    public float zSpeed = 0;

    Transform _myTransf = null;
    //实现旋转使用
    Vector3 rotateSpeed = Vector3.zero;

    void Awake( )
    {
        _myTransf = transform;
        rotateSpeed = new Vector3(xSpeed,ySpeed,zSpeed);
    }
    
    void Update( )
    {
        _myTransf.Rotate( rotateSpeed * Time.deltaTime );
    }

}
