/*
 * Wraps the unit's NavMeshAgent. MoveTo resumes the agent and sets a destination unless canMove is
 * false, StopMove halts it, and OnDeath stops it and bars later moves. Update mirrors the agent's
 * speed into currentSpeed.
 */
using UnityEngine;
using UnityEngine.AI;

public class UnitNavMeshMove : MonoBehaviour {

	public float currentSpeed;
	public float turningSpeed=5;
	public bool isMoving;
	public bool canMove=true;

	private NavMeshAgent _agent;

	void Awake(){
		_agent=GetComponent<NavMeshAgent>();
	}

	void Update(){
		currentSpeed=_agent.velocity.magnitude;
	}

	public void MoveTo(Vector3 targetPos){
		if(!canMove){
			return;
		}
		_agent.isStopped=false;
		_agent.SetDestination(targetPos);
		isMoving=true;
	}

	public void StopMove(){
		_agent.isStopped=true;
		isMoving=false;
	}

	public void SetSpeed(float speed){
		_agent.speed=speed;
	}

	public void OnDeath(){
		StopMove();
		canMove=false;
	}
}
