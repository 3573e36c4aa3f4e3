using UnityEngine;

public class ExplodeOverTimer : MonoBehaviour {

	public float time;
	public GameObject explosion;
	// Use this for initialization
	void Start () 
	{
		// The timer starts at Start, so changing time afterwards has no effect.
		Invoke( "Explode", time );
	}
	
	void Explode()
	{
		if ( explosion )
		{
			Instantiate( explosion, transform.position, transform.rotation );
		}
		Destroy( gameObject );
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
