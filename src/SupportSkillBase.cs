using UnityEngine;

/// <summary>
/// Support skill base.
/// </summary>
public class SupportSkillBase : MonoBehaviour {

	/// <summary>
	/// The cycle time.
	/// </summary>
	public float cycleTime;
	/// <summary>
	/// The damage.
	/// </summary>
	public float damage = 10;
	/// <summary>
	/// If only once the true.
	/// </summary>
	public bool once;
	/// <summary>
	/// The attack layer.
	/// </summary>
	public LayerMask attackLayer;
	/// <summary>
	/// The range box.
	/// </summary>
	public Vector3 rangeBox = Vector3.zero;
	/// <summary>
	/// The life time.
	/// </summary>
	public float lifeTime;

	/// <summary>
	/// The cycle time.
	/// </summary>
	private float _startTime;
	/// <summary>
	/// If once over the true.
	/// </summary>
	private bool _onceOver;

	/// <summary>
	/// Setup this instance.
	/// </summary>
	public void Setup(){
		
		if(lifeTime > 0){
			
			Invoke("LifeOver", lifeTime);	
		}

		if(once){
			
			_onceOver = false;	
		}

		_startTime = cycleTime;
		gameObject.SetActive(true);
		OnSetup();
	}

	/// <summary>
	/// Raises the setup event.
	/// </summary>
	public virtual void OnSetup ()
	{

	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
		OnStart();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		OnUpdate();

		if(cycleTime > 0){
			
			if(once){
				
				if(_onceOver){
					
					return;	
				}
			}

			if(_startTime <= 0){
				
				_startTime = cycleTime;	
				
				OnCycleEvent();	
				
				if(once){
					
					_onceOver = true;	
				}		
			}
			else{
				
				_startTime -= Time.deltaTime;	
			}
		}

	}

	/// <summary>
	/// Raises the life over event.
	/// </summary>
	public virtual void OnLifeOver(){
		
	}

	/// <summary>
	/// Invoke cycle.
	/// </summary>
	public virtual void OnCycleEvent(){
		
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	public virtual void OnUpdate(){
		
		
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	public virtual void OnStart(){
		
		
	}

	/// <summary>
	/// Attack this instance.
	/// </summary>
	public virtual void Attack(){
		
		
	}

	/// <summary>
	/// Lifes over.
	/// </summary>
	public void LifeOver(){
		
		CancelInvoke("LifeOver");	
		OnLifeOver();
	}
}
