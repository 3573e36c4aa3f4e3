using UnityEngine;

public class Enemy_Gidral : Enemy {

	// Use this for initialization
	void Start () {
		base.Start();
		// Treats the hero as spotted from the start.
		heroSpotted = true;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		StateManaging();
	}

	void LateUpdate()
	{
		// Kinematic while hitting, so physics doesn't push it during an attack.
		rigidbody2D.isKinematic = hitting;
	}

	protected override void MeleeAttack ()
	{
		base.MeleeAttack();
	}
}
