using UnityEngine;


/// <summary>
/// Heath.
/// </summary>
public class Heath : MonoBehaviour
{
	/// <summary>
	/// The health.
	/// </summary>
	public float health = 500;
	public string healthBarUIName = "HealthBar";
	public float amour;
	public bool invincible;
	/// <summary>
	/// The on hit and on death events.
	/// </summary>
	public UnityEngine.Events.UnityEvent OnHitEvent;
	public UnityEngine.Events.UnityEvent OnDeathEvent;

	/// <summary>
	/// If death.
	/// </summary>
	private bool _isDeath = false;
	/// <summary>
	/// The max health.
	/// </summary>
	private float _maxHealth;
	/// <summary>
	/// The HP UI.
	/// </summary>
	private HealthBar _hpUI;

	/// <summary>
	/// Gets the max health.
	/// </summary>
	/// <value>The max health.</value>
	public float MaxHealth{

		get{ return _maxHealth; }
	}

	public void SetupData(float health){
		
		//save data
		this.health = health;
		_maxHealth = health;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		_maxHealth = health;

		//maybe this unit is respawn after death, and hp UI is destory when death
		if(_hpUI == null){
			
			SpawnHealthBar();	
		}
	}

	/// <summary>
	/// Hit the value that's cal the armor and spend some damage .
	/// </summary>
	/// <param name="damage">Damage.</param>
	public void HitAmour(float damage){
		
		//if is death
		if(!_isDeath){

			//do hit event, like show effect
			OnHitEvent.Invoke();

			if(!invincible){

				TakeDamage(damage);
			}		
		}
	}

	/// <summary>
	/// Hit the original value don't cal the armor
	/// </summary>
	/// <param name="damage">Damage.</param>
	public void HitDirect(float damage){
		
		//if is death
		if(!_isDeath){

			//not invincible just take damage
			if(!invincible){
				
				TakeDamage(damage);	
			}
		}
	}

	/// <summary>
	/// Takes the damage.
	/// </summary>
	/// <param name="damage">Damage.</param>
	private void TakeDamage(float damage){
		
		health -= damage;	
		_hpUI.Hit();
		
		if(health >= _maxHealth){
			
			health = _maxHealth;	
		}
		
		if(health <= 0){
			
			_isDeath = true;
			
			//destory hp
			_hpUI.DestorySelf();
			_hpUI = null;
			
			//olay death effect
			OnDeathEvent.Invoke();
		}	
	}

	/// <summary>
	/// Respawn this instance.
	/// </summary>
	public void Respawn(){
		
		//spawn hp bar
		if(_hpUI == null){
			
			 SpawnHealthBar();	
		}

		//recover the health origin state
		health = _maxHealth;
		
		//init
		_isDeath = false;
	}

	/// <summary>
	/// Destorys the hp bar.
	/// </summary>
	public void DestoryHpBar(){
		
		if(_hpUI != null){
			
			_hpUI.DestorySelf();
			_hpUI = null;
		}
	}

	/// <summary>
	/// Spawns the health bar.
	/// </summary>
	private void SpawnHealthBar(){
		
		if(invincible){
			
			return;	
		}

		_hpUI = PathologicalGames.PoolManager.Pools["UI"].Spawn(healthBarUIName).GetComponent<HealthBar>();	
		_hpUI.SetupData(transform, this);
	}
}
