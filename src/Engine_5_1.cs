using UnityEngine;

public class Engine_5_1 : MonoBehaviour 
{
	public bool right;
	public int health;
	public Transform point;
	public GameObject effect;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void TakeDamageEnemy(int dam)
	{
		health -= dam;

		Debug.Log("Damage Taken");

		if(health <= 0)
		{
			if(effect)
			Instantiate(effect,transform.position,Quaternion.identity);

			Destroy(gameObject);
			// This static call still runs after Destroy, because Destroy is deferred to the end of
			// the frame.
			Island_5_1.instance.EngineDestroyed(right);
		}
	}
}
