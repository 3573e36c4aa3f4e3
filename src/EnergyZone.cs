/*
 * Adds count energy to HeroStats every rate seconds while the hero is inside this 2D trigger.
 * Because timer keeps counting down outside the trigger, re-entry can grant energy at once.
 */
using UnityEngine;

public class EnergyZone : MonoBehaviour {

	public bool heroIn;
	public float rate;
	private float timer;
	public int count;

	public void OnTriggerEnter2D(  Collider2D col) {
		if ( col.gameObject == Hero.instance.gameObject) {
			heroIn = true;
		}
	}
	
	public void OnTriggerExit2D(  Collider2D col) {
		if ( col.gameObject == Hero.instance.gameObject) {
			heroIn = false;
		}
	}
	
	void Update () {
		timer -= Time.deltaTime;
		if (heroIn && timer <= 0) {
			timer = rate;
			HeroStats.instance.AddEnergy(count);
		}

	}
}
