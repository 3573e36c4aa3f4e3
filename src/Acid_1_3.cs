using UnityEngine;

public class Acid_1_3 : MonoBehaviour {

	public float patrolSpeed = 3.0f;

	public Transform[] waypoint;

	private int currentWaypoint = 0;

	public bool loop = true;

	public float dampingLook = 6.0f;

	public float pauseDuration;
	private float curTime;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once every waypoint is visited, the hero's speed limit is cleared. If loop is set,
		// patrol starts again from the first point.
		if(currentWaypoint < waypoint.Length)
		{
			patrol();
		}else
		{
			Hero.instance.speedlimit = 0;
			if(this.loop)  // if loop, repeat again
			currentWaypoint = 0;
		}
	}


	void patrol ()
	{
		// The hero's speed limit is tied to the patrol speed, so a patrol speed of 3 gives about
		// 2.6.
		Hero.instance.speedlimit = patrolSpeed / 1.15f;

		Vector3 targetPos = waypoint[currentWaypoint].position;

		Vector3 vecDirection = targetPos - transform.position;
		// If the enemy has reached the waypoint and pauseDuration is over then increase the waypoint counter, reset pauseDuration
		if (vecDirection.magnitude < 0.5f)
		{
			// A zero curTime means no pause has started yet, and a pause starting exactly at time
			// zero counts the same way.
			if(curTime == 0)
				curTime = Time.time;

			if(Time.time - curTime >= pauseDuration)
			{
				currentWaypoint ++;
				curTime = 0;
			}
		}
		else  // If the enemy has not reached the waypoint yet, rotate towards the way point
		{
			Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * dampingLook);
			transform.Translate(vecDirection.normalized * patrolSpeed * Time.deltaTime, Space.World); // Move enemy forward
		}
	}
}
