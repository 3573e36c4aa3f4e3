/*
 * Every fireRate seconds, the first time after delay, fires a spread of count projectiles from the
 * offset start point and marks this object as each Projectile_EnergyBall's owner.
 */
using UnityEngine;

public class Gargoile : MonoBehaviour {

	public float angle;
	public int count;
	public Vector3 startPointOffset;
	
	public GameObject fireBallPrefab;
	public float fireRate;
	float timer;
	
	public bool useDirection;
	public float delay;
	// Use this for initialization
	void Start () 
	{
		timer = delay;
	}
	
	public void ShootBehaviour()
	{
		for( int i = 0; i < count; i++ )
		{
			Vector3 dir = -Vector3.up;
			// The offset is normalized, so only the sign of angle * (i - count/2) matters, with
			// integer division. For count 3 the steps are -1, 0, 1, giving directions (-1,-1,0),
			// (0,-1,0) and (1,-1,0), since a zero vector normalizes to zero.
			dir +=  Vector3.Normalize( new Vector3( angle * ( i - count / 2 ), 0, 0 ) );
			Shoot( dir );
		}
	}
	
	  void Shoot( Vector3 dir )
	{
		Vector3 secDir = dir;
		
		if ( useDirection )
		{
			// With useDirection, every shot faces transform.forward and the spread is ignored.
			secDir = transform.forward;
		}
		
		GameObject obj = Instantiate( fireBallPrefab, transform.position + startPointOffset, Quaternion.LookRotation( secDir ) ) as GameObject;
		obj.GetComponent<Projectile_EnergyBall> ().owner = gameObject;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		timer -= Time.deltaTime;
		if ( timer <= 0 )
		{
			ShootBehaviour( );
			timer = fireRate;
		}
	}
}
