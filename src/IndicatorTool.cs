using UnityEngine;

/// <summary>
/// Indicator tool.
/// </summary>
public class IndicatorTool : MonoBehaviour
{
	public static IndicatorTool instance;

	/// <summary>
	/// The indicator array.
	/// </summary>
	public GameObject[] indicatorArray;

	/// <summary>
	/// The default position.
	/// </summary>
	private Vector3 _defaultPos = new Vector3(-100,-100,-100);	
	/// <summary>
	/// My transform.
	/// </summary>
	private Transform _myTransf;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		
		instance = this;	
		_myTransf = transform;
	}
	
	/// <summary>
	/// Sets the type of the indicator.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="sizeX">Size x.</param>
	/// <param name="sizeY">Size y.</param>
	public void SetIndicatorType(IndicatorType type, float sizeX, float sizeY){
		
		int index = (int)type;
		for(int i = 0; i < indicatorArray.Length; i ++){
			
			if(i == index){
				
				indicatorArray[i].SetActive(true);
				indicatorArray[i].transform.localScale = new Vector3(sizeX, sizeY, 1);
			}
			else{
				
				indicatorArray[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	public void SetPos(Vector3 targetPos){
		
		_myTransf.position = targetPos;
	}

	/// <summary>
	/// Hides the indicator by moving it to the default position.
	/// </summary>
	public void HiddenSelf(){
		
		_myTransf.position = _defaultPos;
	}
}
