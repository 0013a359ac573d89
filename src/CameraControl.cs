using UnityEngine;

/// <summary>
/// Camera control.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public static CameraControl instance;

	/// <summary>
	/// The camera move speed.
	/// </summary>
	public float cameraMoveSpeed;
	/// <summary>
	/// The minimum x.
	/// </summary>
	public int minX;
	/// <summary>
	/// The max x.
	/// </summary>
	public int maxX;

	/// <summary>
	/// The last touch position.
	/// </summary>
	private Vector3 _lastPos = Vector3.zero;
	/// <summary>
	/// My transform.
	/// </summary>
	private Transform _myTransf;
	private bool _isCanMoveCamera;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		
		instance = this;	
		_myTransf = transform;
		_isCanMoveCamera = true;
	}

	public bool CanMoveCamera{
		get{ return _isCanMoveCamera; }
		set{ _isCanMoveCamera = value; }
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		
		//if can move
		if(_isCanMoveCamera){
			
			//if one finger
			if(Input.touchCount > 0){
				
				//begin
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					
					
					_lastPos = Input.mousePosition;	
				}

				//if moved
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					
					
					float difX = (Input.mousePosition.x - _lastPos.x);
					_lastPos = Input.mousePosition;
					
					//move the camera
					_myTransf.Translate(Vector3.right * -1 * difX * cameraMoveSpeed * Time.deltaTime);	
					
					//fix the min x position
					if(_myTransf.position.x <= minX){
						
						_myTransf.position = new Vector3(minX, _myTransf.position.y, _myTransf.position.z);	
					}
					
					//fix the max x position
					if(_myTransf.position.x >= maxX){
						
						_myTransf.position = new Vector3(maxX, _myTransf.position.y, _myTransf.position.z);	
					}
				}

				//if ended
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					
					
				}

			}
			
		}
	}
}
