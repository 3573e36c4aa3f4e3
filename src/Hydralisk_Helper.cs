/*
 * Forwards Hit and Shoot calls from a child object to the Enemy on its parent.
 */
using UnityEngine;

public class Hydralisk_Helper : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}

	public void Hit()
	{
		transform.parent.GetComponent<Enemy>().Hit();
	}

	public void Shoot()
	{
		transform.parent.GetComponent<Enemy>().Shoot();
	}
}
