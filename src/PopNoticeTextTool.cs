/*
 * Plays a short pop-up notice. SetDisplayData resets the text, colour, position and scale and
 * switches the object on. Update then animates it over animTime seconds: a quick grow, then a
 * rise, shrink and fade. CloseSelf stops the animation and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopNoticeTextTool : MonoBehaviour {

	//Text
	public Text noticeText;

	//Time
	public float animTime=2;

	//Dis
	public float distance=50;

	//Control
	private bool _isActive;
	private float _startTime;

	//Init
	private bool _init;

	//Transf
	private Transform _myTransf;

	//Scale
	private Vector3 _startScale=new Vector3(0.75f,0.75f,0.75f);
	private Vector3 _secondScale=new Vector3(1.2f,1.2f,1.2f);

	//Color
	private Color _defaultColor=Color.white;

	/// <summary>
	/// Caches the colour the text has in the scene, so each new notice starts from it rather than
	/// from the faded alpha; called lazily on the first SetDisplayData.
	/// </summary>
	void Init(){
		_defaultColor=noticeText.color;
		_myTransf=transform;
		_init=true;
	}

	// Update is called once per frame
	void Update () {
		if(_isActive){
			if(_startTime>=animTime){
				CloseSelf();
			}

			// With animTime 2, the first 0.1 s grows the scale from 0.75 to 1.2; at 1.05 s, t is
			// 0.5, so the scale is 1.1, y is 25 with distance 50 and alpha is 0.625.
			if(_startTime<=0.1f){
				_myTransf.localScale=Vector3.Lerp(_startScale,_secondScale,_startTime/0.1f);
			}else{
				float t=(_startTime-0.1f)/(animTime-0.1f);
				_myTransf.localScale=Vector3.Lerp(_secondScale,Vector3.one,t);
				float dis=Mathf.Lerp(0,distance,t);
				_myTransf.localPosition=new Vector3(_myTransf.localPosition.x,dis,_myTransf.localPosition.z);
				float alpha=Mathf.Lerp(1,0.25f,t);
				noticeText.color=new Color(noticeText.color.r,noticeText.color.g,noticeText.color.b,alpha);
			}

			// The timer advances after drawing, so the first frame shows exactly _startScale.
			_startTime+=Time.deltaTime;
		}
	}

	public void SetDisplayData(string displayText){
		if(!_init){
			Init();
		}
		noticeText.text=displayText;
		noticeText.color=_defaultColor;
		// Starts at the parent's origin, since Update only sets y, from 0 up to distance.
		_myTransf.localPosition=Vector3.zero;
		_myTransf.localScale=_startScale;
		gameObject.SetActive(true);
		_startTime=0;
		_isActive=true;
	}

	public void CloseSelf(){
		_isActive=false;
		gameObject.SetActive(false);
	}
}
