/*
 * Moves an eagle in one of two states. Idle swings it between two waypoints, and FlyToDestination
 * moves it toward destination at flySpeed. Each frame, Timers advances the idle phase before
 * DoStates runs the current state, and Facing mirrors the graphics' x scale toward the point being
 * approached.
 */
using UnityEngine;

public class Eagle : MonoBehaviour {
	public enum State
	{
		Idle,
		FlyToDestination
	}
	public State state;
	public Transform idleWaypoint1;
	public Transform idleWaypoint2;
	public Transform destination;
	private int currentWaypoint;
	private Vector3 startScale;
	public GameObject graphics;
	public float flySpeed = 15;
	public float idleFlySpeed = 5;
	private float idleT;
	// Use this for initialization
	void Start () {
		startScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		Timers();
		DoStates();
	}

	void DoStates()
	{
		if(state == State.Idle)
		{
			Idle();
		}
		else if(state == State.FlyToDestination)
		{
			FlyToDestination();
		}
	}

	void Timers()
	{
		// idleT keeps rising even while the eagle flies to its destination.
		idleT += Time.deltaTime * idleFlySpeed;
	}


	void Facing(Vector3 pos)
	{

		// When both x values are equal, neither branch runs and the scale stays as it was.
		if(transform.position.x > pos.x)
		{
			graphics.transform.localScale = startScale;
		}
		if(transform.position.x < pos.x)
		{
			Vector3 s = startScale;
			s.x = -startScale.x;
			graphics.transform.localScale = s;
		}
	}

	void FlyTo(Vector3 pos)
	{
		pos.z = transform.position.z;
		transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime  * flySpeed);
		Facing(pos);
	}

	void FlyIdle()
	{
		// The cosine maps to 0..1, so at idleT 0 the eagle sits on waypoint 2 and swings smoothly
		// back and forth, one full cycle every 2π/idleFlySpeed seconds.
		Vector3 pos = Vector3.Lerp(idleWaypoint1.position, idleWaypoint2.position,(Mathf.Cos(idleT)+1)/2);

		Facing(pos);
		transform.position = pos;
	}

	void Idle()
	{
		FlyIdle();
	}

	void FlyToDestination()
	{
		FlyTo(destination.transform.position);
	}

	void DoJump()
	{

	}
}
