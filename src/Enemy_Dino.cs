using UnityEngine;

public class Enemy_Dino : Enemy {

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		// State logic runs after the base Update each frame.
		StateManaging();
	}

}
