/*
 * Flips the hero on a ramp. DoTrick starts the trick only when the hero's horizontal speed reaches
 * neededSpeed. Up then waits 0.1 seconds, blocks movement and spins the hero one full turn before
 * calling Flip and resetting. During the trick, Update pulls the airborne hero toward the up point
 * and launches the hero straight up once on leaving useRadius.
 */
using UnityEngine;
using System.Collections;

public class Trick_Ramp_rotate : Trick_Ramp {

	public float rotateSpeed;
	public float height;
	public Vector3 upPointOffset;

	public bool inTrick;
	bool boosted;

	public float neededSpeed = 10;

	// Update is called once per frame
	protected override void Update () {
		base.Update();
		if (inTrick) {
			float dif = transform.position.x + upPointOffset.x - Hero.instance.transform.position.x;
			Debug.Log(dif);
			if (!Hero.instance.grounded) {
				Vector2 vel = Hero.instance.rigidbody2D.velocity;
				// Example: an up point 2 units right of the hero adds 2 to the x velocity this
				// frame, and this repeats every airborne frame.
				vel.x += dif; 
				Hero.instance.rigidbody2D.velocity = vel;
			}
			if (dist > useRadius && !boosted) {
				boosted = true;
				// boosted ensures the upward launch happens only once per trick, until Reset
				// clears it.
				Hero.instance.rigidbody2D.velocity = Vector2.up * height;
			}
		}
	}

	IEnumerator Up() {
		yield return new WaitForSeconds(0.1f);
		inTrick = true;
		Hero.instance.blockMovement = true;
		float flip = 0;
		while (flip < 360) {
			Hero.instance.transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
			// Abs keeps the count rising with a negative rotateSpeed, so both spin directions stop
			// after 360 degrees.
			flip += Mathf.Abs(rotateSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		Hero.instance.Flip ();
		inTrick = false;
		Hero.instance.blockMovement = false;
		Reset();
	}

	void Reset() {
		StopAllCoroutines();
		boosted = false;
		inTrick = false;
	}

	protected override void DoTrick() {
		base.DoTrick ();
		if (Mathf.Abs(Hero.instance.rigidbody2D.velocity.x) >= neededSpeed) {
			Debug.Log ("Rotate");
			StartCoroutine(Up());
		}
	}

	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();
		Gizmos.DrawSphere(transform.position + upPointOffset, 1f);
	}
}
