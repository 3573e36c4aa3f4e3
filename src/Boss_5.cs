/*
 * Final boss driven by an Animator integer "state" and coroutines. Phase 1 is a slam: HitPhase1
 * either hurts the hero and restarts phase 1, or misses, leaving the boss solid while it fires
 * projectiles sideways before going into agony. EndAgony picks phase 2 once phase1.health, a pool
 * refilled at every slam, is used up; otherwise it picks phase 1 again. Phase 2 marks targets and
 * shoots at them, then hands straight over to phase 3. Phase 3 spawns dark copies and returns to
 * phase 1 once they are gone. Total health reaching zero runs the death sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_5 : MonoBehaviour
{
		[System.Serializable]
		public class Phase1
		{
				public float waitTime;
				public float radius;
				public int damage;
				public GameObject hitEffect;

				public GameObject projecTile;

				public float failWaitTime;
				public float shakePower;
				public float shakeSpeed;
				public int health;
				public int maxHealth;
				public float rate;
		}

		[System.Serializable]
		public class Phase2
		{
				public GameObject projecTile;
				public float spread;
				public Transform point;
				public int count;
				public int fires;
				public float rate;
				public GameObject chargeEffect;
				public GameObject mark;
		}

		[System.Serializable]
		public class Phase3
		{
				public GameObject darkCopy;
				public int darkCopyCount;
				public Transform spawnPoint;
				public float rate;
				public float wait;
				public GameObject flow;
		}

		[System.Serializable]
		public class Agony
		{
				public Vector2 impulse;
				public AudioClip sound;
		}


		[System.Serializable]
		public class Diying
		{
				public GameObject bigExposion;
				public GameObject[] smallExplosions;
				public Vector3 offset;
				public Vector3 offset2;
				public float rate;
				public int count;
				public AudioClip sound;
		}

		public Phase1 phase1;
		public Phase2 phase2;
		public Phase3 phase3;
		public Agony agony;
		public Transform hand;

		public Diying diying;

		public Collider2D coll;

		public int phase;
		public int animState;
		public static Boss_5 instance;
		Animator animator;

		public int maxHealth;
		public int health;

		public bool die;

		public GameObject win;
		public float winTime = 5;
	// Use this for initialization

		void Start ()
		{
				animator = GetComponent<Animator> ();
				StartCoroutine (ESetReady (1, 0, phase1.waitTime));
				coll.isTrigger = true;
				instance = this;
				health = maxHealth; 
				BossUI.instance.EnableGUI();
		}

		/// <summary>
		/// Waits waitBefore, idles (trigger collider, state 1), waits waitAfter, then starts the
		/// given stage. Any value other than 1 to 3 leaves the boss idling.
		/// </summary>
		IEnumerator ESetReady (int nextStage, float waitBefore, float waitAfter)
		{
				yield return new WaitForSeconds (waitBefore);
				coll.isTrigger = true;
				animator.SetInteger ("state", 1);
				yield return new WaitForSeconds (waitAfter);
				switch (nextStage) {
				case 1:
						StartAttackPhase1 ();
						break;
				case 2:
						StartAttackPhase2 ();
						break;
				case 3:
						StartAttackPhase3 ();
						break;

				}
		}

		public void StartAttackPhase1 ()
		{
				animator.playbackTime = 0;
				animator.SetInteger ("state", 2);
		}

		public void EndAttackPhase1 ()
		{
		}

		public void HitPhase1 ()
		{
				// The pool is refilled at every slam, so phase 2 is reached only if
				// phase1.maxHealth damage lands between one slam and the next.
				phase1.health = phase1.maxHealth;
		
				// A hit is any collider within phase1.radius of the hand whose transform is the
				// hero's. The camera shakes on hit or miss, when it has CameraShake.
				Collider2D[] cols = Physics2D.OverlapCircleAll (hand.transform.position, phase1.radius);
				if (Camera.main.GetComponent<CameraShake> ()) {
						Camera.main.GetComponent<CameraShake> ().ShakeOnce (phase1.shakeSpeed, phase1.shakePower);
				}
				Debug.Log ("Hit");
				foreach (Collider2D c in cols) {
						if (c.transform == Hero.instance.transform) {
								SuccessHit ();
								return;
						}
				}
				UnSuccessHit ();
				return;

		}

		public void EndHitPhase1 ()
		{
			
		}

		public void StartAttackPhase2 ()
		{
				StartCoroutine (Shoot ());
				animator.SetInteger ("state", 5);
		}

		public void EndAttackPhase2 ()
		{
				animator.SetInteger ("state", 1);
				StartAttackPhase3 ();
				
		}

		public void TakeDamage (int dam)
		{
				// Damage counts against both total health and the slam pool; agony can start and
				// then Die restarts it in the same call. Hits during the death sequence do nothing.
				if (die)
						return;
				health -= dam;
				BossUI.instance.SetHPBar (health, maxHealth);
				phase1.health -= dam;
				// Stopping all coroutines cancels any pending FailHit, ESetReady or attack, so the
				// next stage comes only from EndAgony, which then picks phase 2.
				if (phase1.health <= 0) {
						StopAllCoroutines ();
						StartAgony ();
				}
				if (health <= 0) {
						Die ();
				}
				Debug.Log ("DamageTaken");
		}

		void Die ()
		{
				Hero.instance.god = true;
				// die is set before StartAgony, so that call skips the agony sound and the death
				// clip keeps playing, and EndAgony later returns early.
				die = true;
				audio.clip = diying.sound;
				audio.Play ();
				StopAllCoroutines ();
				StartAgony ();
				StartCoroutine (EDie ());

		}

		IEnumerator EDie ()
		{
				CameraController cam = Camera.main.GetComponent<CameraController> ();
				cam.lookAtPlayer = false;
				// The camera pans to the boss at 60 units per second until it is within 2 units.
				// Then diying.count small explosions spawn within 7 units of the boss plus offset,
				// diying.rate seconds apart.
				while (Vector2.Distance(cam.lookPoint, transform.position) > 2) {
						cam.lookPoint = Vector3.MoveTowards (cam.lookPoint, transform.position, Time.deltaTime * 60);
						yield return new WaitForEndOfFrame ();
				}
				for (int i = 0; i < diying.count; i++) {
			
						GameObject effect = Instantiate (diying.smallExplosions [Random.Range (0, diying.smallExplosions.Length)], transform.position + Random.insideUnitSphere * 7 + diying.offset, Quaternion.identity) as GameObject;

						Destroy (effect, 2.9f);
						yield return new WaitForSeconds (diying.rate);
				}
				yield return new WaitForSeconds (2);
				Instantiate (diying.bigExposion, transform.position + diying.offset2, Quaternion.identity);
				yield return new WaitForSeconds (0.5f);
				// With DontRequireReceiver, a win object without a DoBehaviour method raises no
				// error.
				win.SetActive (true);
				win.transform.SendMessage ("DoBehaviour", SendMessageOptions.DontRequireReceiver);
				Destroy (gameObject);
		}

		IEnumerator Shoot ()
		{
				yield return new WaitForSeconds (1);
				if (phase2.chargeEffect) {
						GameObject charge = Instantiate (phase2.chargeEffect, phase2.point.position, Quaternion.identity) as GameObject;
						charge.transform.parent = phase2.point;
				}
				yield return new WaitForSeconds (2);
				// Each mark lies around phase3.spawnPoint, spread sideways and 3 units below it;
				// each projectile later gets the matching point as finalPos.
				Vector3[] pos = new Vector3[phase2.count];
				for (int i = 0; i < phase2.count; i++) {
						pos [i] = phase3.spawnPoint.position + Vector3.right * Random.Range (-phase2.spread, phase2.spread) - Vector3.up * 3;
						Instantiate (phase2.mark, pos [i], Quaternion.identity);
						yield return new WaitForSeconds (0.1f);
				}
				yield return new WaitForSeconds (0.5f);
				for (int i = 0; i < phase2.count; i++) {
						GameObject obj = Instantiate (phase2.projecTile, phase2.point.position, Quaternion.identity) as GameObject;
						obj.GetComponent<Boss_5_projectile> ().finalPos = pos [i];
						
						yield return new WaitForSeconds (phase2.rate);
				}
				yield return new WaitForSeconds (2);
				EndAttackPhase2 ();
		}

		public void StartAgony ()
		{
				coll.isTrigger = true;
				animator.SetInteger ("state", 7);
				if (!die) {
						audio.clip = agony.sound;
						audio.Play ();
				}
				
				// The agony impulse is applied only while the hero is higher than the boss.
				if (Hero.instance.transform.position.y > transform.position.y) {
						Hero.instance.rigidbody2D.AddForce (agony.impulse, ForceMode2D.Impulse);
				}
		}

		public void EndAgony ()
		{
			
				// During death, EndAgony does nothing, so the attack cycle never restarts.
				if (die) {
						return;
				}
				if (phase1.health <= 0) {
						StartCoroutine (ESetReady (2, 0, phase1.waitTime));
				} else {
						StartCoroutine (ESetReady (1, 0, phase1.waitTime));
				}
		}

		public void StartAttackPhase3 ()
		{
				StartCoroutine (Attack3 ());
		}

		IEnumerator Attack3 ()
		{
				if (phase3.flow) {
						GameObject flow = Instantiate (phase3.flow, phase2.point.position, Quaternion.identity) as GameObject;
						flow.transform.parent = phase2.point;
				}
				yield return new WaitForSeconds (phase3.wait);
				List<GameObject> darkCopies = new List<GameObject> ();
				for (int i = 0; i < phase3.darkCopyCount; i++) {
						darkCopies.Add (SpawnDarkCopy ());
						yield return new WaitForSeconds (phase3.rate);
				}
				// Destroyed copies test false under Unity's object check. The loop ends when none
				// remain, then phase 1 follows after 2 seconds.
				while (darkCopies.Count > 0) {
						for (int i = 0; i < darkCopies.Count; i++) {
								if (!darkCopies [i])
										darkCopies.RemoveAt (i);
						}
						yield return new WaitForEndOfFrame ();
				}
				yield return new WaitForSeconds (2);
				EndAttackPhase3 ();
		}

		public GameObject SpawnDarkCopy ()
		{
				return Instantiate (phase3.darkCopy, phase3.spawnPoint.position, Quaternion.identity) as GameObject;
		}

		public void EndAttackPhase3 ()
		{
				StartAttackPhase1 ();
		}

		public void SuccessHit ()
		{
				Debug.Log ("SuccessHit");
				animator.SetInteger ("state", 4);
				EndHitPhase1 ();
				Hero.instance.TakeDamage (phase1.damage);
				StartCoroutine (ESetReady (1, 0, phase1.waitTime));
		}

		public void UnSuccessHit ()
		{
				StartCoroutine (FailHit ());

		}

		IEnumerator FailHit ()
		{
				Debug.Log ("UnSuccessHit");
				// For failWaitTime the collider is solid rather than a trigger; StartAgony and
				// ESetReady turn it back into a trigger.
				coll.isTrigger = false;
				animator.SetInteger ("state", 3);
				float t = phase1.failWaitTime;
				float rate = phase1.rate;
				while (t > 0) {
						t -= Time.deltaTime;
						rate -= Time.deltaTime;
						// A left and right projectile pair fires from phase2.point every
						// phase1.rate seconds, e.g. failWaitTime 3 and rate 1 gives about three
						// pairs.
						if (rate <= 0) {
								rate = phase1.rate;
								Instantiate (phase1.projecTile, phase2.point.position, Quaternion.LookRotation(Vector3.right));	
								Instantiate (phase1.projecTile, phase2.point.position, Quaternion.LookRotation(Vector3.left));	
						}
						yield return new WaitForEndOfFrame ();
				}

				StartAgony ();
				EndHitPhase1 ();
		}

		void Update ()
		{	
		}
	
}
