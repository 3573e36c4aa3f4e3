using UnityEngine;

public class Enemy_Crab : Enemy {

	// Use this for initialization
	void Start () {
		base.Start();
		// Starts in animator state 11 until it spots the hero.
		animator.SetInteger("state", 11);
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		StateManaging();
	}

	protected override void OnSpotHero()
	{
		base.OnSpotHero ();
		// On spotting the hero, the animator goes to speed 1 and state 0.
		animator.speed = 1;
		animator.SetInteger("state", 0);
	}
}
