using UnityEngine;

public class Shosse_Block : MonoBehaviour {

	public GameObject breakEffect;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Spawns the optional break effect first, then removes the block for good.
	/// </summary>
	public void Break () {
		if (breakEffect)
			Instantiate (breakEffect, transform.position, Quaternion.identity);
		
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
