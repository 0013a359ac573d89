using UnityEngine;

/// <summary>
/// Camera shake.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public static CameraShake instance;

	/// <summary>
	/// The shake camera.
	/// </summary>
	public Transform shakeCamera;
	/// <summary>
	/// The shake amount.
	/// </summary>
	public float shakeAmount = 0.7f;
	/// <summary>
	/// The decrease factor.
	/// </summary>
	public float decreaseFactor = 1;
	
	/// <summary>
	/// The shake time.
	/// </summary>
	private float _shakeTime;
	/// <summary>
	/// The start shake.
	/// </summary>
	private bool _isShake;
	/// <summary>
	/// The new position.
	/// </summary>
	private Vector2 _newPosition = Vector2.zero;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		
		instance = this;
		if(shakeCamera == null){
			
			shakeCamera = Camera.main.transform;	
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{

		if(_isShake){
			
			if(_shakeTime > 0){
				
				//get the new postion
				_newPosition = Random.insideUnitCircle * shakeAmount;
				
				//shake
				shakeCamera.localPosition = new Vector3(_newPosition.x, shakeCamera.localPosition.y, _newPosition.y);
				
				//reduce time
				_shakeTime -= Time.deltaTime * decreaseFactor;	
			}
			else{
				
				_isShake = false;
				
				//restore
				shakeCamera.localPosition = new Vector3(0, shakeCamera.localPosition.y, 0);	
			}
			
		}
	}

	/// <summary>
	/// Sets the shake.
	/// </summary>
	/// <param name="shakeTime">How long it shakes.</param>
	public void SetShake(float shakeTime){
		
		_isShake = true;
		_shakeTime = shakeTime;
	}
}
