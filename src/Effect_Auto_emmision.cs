using UnityEngine;

public class Effect_Auto_emmision : MonoBehaviour {

	public GameObject obj;
	
	ParticleSystem system;
	// Use this for initialization
	void Start () 
	{
		system = GetComponent<ParticleSystem>( );
	}
	
	// Update is called once per frame
	void Update () {
	
		// Emission follows whether obj is active in the hierarchy, checked every frame.
		system.enableEmission = obj.activeInHierarchy;
	}
}
