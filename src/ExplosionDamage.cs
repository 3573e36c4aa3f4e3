/*
 * On spawn, damages the hero once for each of the hero's colliders found within dist of this
 * position. The selected gizmo draws that radius.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour
 {

	public int damage;
	public float dist;
	// Use this for initialization
	void Start () 
	{
		// Runs only at Start, so a hero who enters the radius later is not hurt.
		Collider2D[] cols = Physics2D.OverlapCircleAll( transform.position, dist );
		foreach( Collider2D col in cols )
		{
			if ( col.gameObject == Hero.instance.gameObject )
			{
				Hero.instance.TakeDamage( damage );
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere( transform.position, dist );
	}
}
