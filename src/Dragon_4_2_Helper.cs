using UnityEngine;

/// <summary>
/// Passes the animation event on the child object to the dragon.
/// </summary>
public class Dragon_4_2_Helper : MonoBehaviour {

	public Dragon_4_2 dragon;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void Shoot()
	{
		dragon.Shoot();
	}
}
