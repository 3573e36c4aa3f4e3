/*
 * Runs a boss through an array of states. Each state resets to startPos, casts that state's spell
 * after two seconds, and jumps five seconds later. During the jump the collider is a trigger until
 * the boss falls 15 units. It then regenerates from half health, walks toward the hero and hits up
 * close. Dropping to zero health moves to the previous state; walking for walkTime moves to the
 * next.
 */
using UnityEngine;
using System.Collections;

public class Boss_4_5 : MonoBehaviour {

	[System.Serializable]
	public class State {
		public Boss_4_5_spell spell;
		public int index;
		public int health;
		public int regen;
	}

	public int phase = 0;

	public int state;
	private int maxHP;
	public int curHP;

	public State[] states;

	private Vector3 startPos;

	public Animator anim;

	public float speed;

	public float walkTimer;

	private bool walk = false;

	public float hitDistance;
	private float dist;

	public int dam;

	private bool hitting = false;

	private Vector3 startScale;

	private float diff;

	public float walkTime;

	private void Start() {
		startPos = transform.position;
		// Starts at state 2, so states needs at least three entries. Losing a state moves the index
		// down (losing state 0 ends the fight); finishing one moves it up, up to the last state.
		StartState(2);
		startScale = transform.localScale;
		anim = GetComponent<Animator>();
	}

	private void StartState(int st) {
		hitting = false;
		walk = false;
		walkTimer = 0;
		state = st;
		maxHP = states[st].health;
		curHP = maxHP;
		phase = 0;
		StartCoroutine(DoState());
	}

	/// <summary>
	/// At equal x the direction stays 1.
	/// </summary>
	private void MoveTo(float x) {
		float dir = 1;

		if (transform.position.x > x)
			dir = -1;
		if (transform.position.x < x)
			dir = 1;

		rigidbody2D.velocity = Vector2.right * speed * dir;
	}

	private IEnumerator DoState() {
		phase = 0;
		transform.position = startPos;
		yield return new WaitForSeconds(2f);
		CastSpell();
		yield return new WaitForSeconds(5f);

		StartCoroutine(Jump());
	}

	private IEnumerator Jump() {
		phase = 1;
		rigidbody2D.AddForce(Vector2.up * rigidbody2D.mass * 30f, ForceMode2D.Impulse);
		collider2D.isTrigger = true; 
		while (transform.position.y > startPos.y - 15f) {
			yield return new WaitForEndOfFrame();
		}
		collider2D.isTrigger = false;
		// Health restarts at half; phase2 adds regen each second until it is full again.
		curHP = maxHP / 2;
		StartCoroutine(phase2());
	}

	private IEnumerator phase2() {
		while (curHP < maxHP) {
			Regenerate();
			yield return new WaitForSeconds(1f);
		}


		
		phase = 2;
	}

	private void EndRise() {
		walk = true;
		phase = 3;
	}
	
	private void CastSpell() {
		Instantiate(states[state].spell, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// StartState already refills health, so the assignment after it repeats that.
	/// </summary>
	private void TakeDamageWorld(int dam) {
		curHP -= dam;

		if (curHP <= 0) {
			StopAllCoroutines();
			if (state == 0)
				Destroy(gameObject);
			else
				StartState(state - 1);
			curHP = maxHP;
		}
	}

	private void StartHit() {
		phase = 4;
		hitting = true;
	}

	/// <summary>
	/// Damage needs the hero within hitDistance + 1 on the faced side: diff &lt; 0 means the hero
	/// is to the right, and it matches a positive scale.x; diff &gt; 0 matches a negative one.
	/// </summary>
	private void StopHit() {
		phase = 0;
		hitting = false;
		if (dist < hitDistance + 1f) {
			if (diff < 0) {
				if (transform.localScale.x > 0) {
					Hero.instance.TakeDamage(dam);
				}
			}

			if (diff > 0) {
				if (transform.localScale.x < 0) {
					Hero.instance.TakeDamage(dam);
				}
			}
		}


	}

	private void Update() {
		dist = Vector2.Distance(Hero.instance.transform.position, transform.position);
		diff = transform.position.x - Hero.instance.transform.position.x;

		if (walk) {
			walkTimer += Time.deltaTime;
		}

		// Runs before the walk check; after walkTime of walking the boss advances to the next
		// state, or starts the last one again.
		if (walkTimer >= walkTime) {
			StartState(Mathf.Min(state + 1, states.Length - 1));
		}
				
		if (anim) {
			anim.SetInteger("state", state);
			anim.SetInteger("phase", phase);
		}

		if (walk && !hitting) {
			if (diff < 0) {
				transform.localScale = startScale;
			}

			if (diff > 0) {
				Vector3 flipped = startScale;
				flipped.x = -flipped.x;
				transform.localScale = flipped;
			}
			
			if (dist > hitDistance) {
				phase = 3;
				MoveTo(Hero.instance.transform.position.x);
			}
			else {
				phase = 0;
				StartHit();
			}
		}
	}

	private void Regenerate() {
		curHP += states[state].regen;
		curHP = Mathf.Clamp(curHP, 0, maxHP);
	}
}
