/*
 * On DoBehaviour, waits a random time between rate.x and rate.y, shows the fake laser for
 * fakeLaserTime, then replaces it with the real laser for laserTime. With loopShooting set, the
 * coroutine restarts itself at the end, so each further DoBehaviour call adds another parallel
 * cycle.
 */
using UnityEngine;
using System.Collections;

public class RandomLaserShooter : MonoBehaviour {

	public GameObject fakeLaser;
	public GameObject laser;
	public float fakeLaserTime;
	public float laserTime;
	public Vector2 rate;
	public bool loopShooting;

	// Use this for initialization
	void Start () {

	}
	IEnumerator Behaviour() {
		float wait = Random.Range (rate.x, rate.y);
		yield return new WaitForSeconds(wait);
		GameObject fakeInst = Instantiate(fakeLaser, transform.position, transform.rotation) as GameObject;
		yield return new WaitForSeconds(fakeLaserTime);
		Destroy(fakeInst);
		GameObject laserInst = Instantiate(laser, transform.position, transform.rotation) as GameObject;
		yield return new WaitForSeconds(laserTime);
		Destroy(laserInst);
		if (loopShooting) {
			StartCoroutine(Behaviour());
		}
	}

	void DoBehaviour() {
		StartCoroutine(Behaviour());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
