/*
 * A temporary character that takes over the hero's input. On Start it takes its lifetime from the
 * hero, picks its damage by ability level, routes input to itself and sets the hero's god flag.
 * Update counts down and destroys it unless infinite, checks whether it is grounded, then applies
 * the last Input. OnDestroy removes its effect and parent and gives control back through
 * StopControl.
 */
using UnityEngine;

public class Demon : MonoBehaviour {

	public Vector3 Input;
	public float speed;

	[System.Serializable]
	public class Attack{
		public Vector3 rayOffset;
		public float distance;
		public int damage;
	}
	[System.Serializable]
	public class EnviromentCheck{
		public LayerMask groundedMask;
		public float dist;
	}

	public Attack attack;
	public EnviromentCheck check;
	public bool grounded;
	public float time;
	public bool infinite;
	float timer;
	Vector3 startScale;
	bool jumped;
	public bool hitting;
	public GameObject specialEffect;
	GameObject effectInstance;
	Camera main;
	public Vector3 jumpForce;
	public GameObject hitEffect;
	public Vector3 hitOffset;

	public int[] damageLevels;

	void Start () {
		time = Hero.instance.demonTime;
		// The first ability's level is used as an index into damageLevels, so it must be below the
		// array length.
		attack.damage = damageLevels[HeroStats.instance.abillities[0].level];
		Hero.instance.transferInputTo = gameObject;
		Hero.instance.god = true;
		timer = time;
		startScale = transform.localScale;
		main = Camera.main;
	}
	
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0 && !infinite){
			Destroy (gameObject);
		}
		CheckGrounded();
		ProcessMove(Input);
	}

	void SpawnEffect() {
		if (specialEffect) {
			effectInstance = Instantiate(specialEffect) as GameObject;
		}
	}

	void ProcessMove(Vector3 Dir) {
		
		// An attack in progress freezes movement until Reset clears hitting.
		if (hitting){
			return;
		}

		// Landing returns the jump state 3 to idle.
		if (GetComponent<Animator>().GetInteger("state") == 3 && grounded){
			GetComponent<Animator>().SetInteger("state",0);
		}
		//fix speed
		Vector3 vel = rigidbody2D.velocity;

		Vector3 scale = startScale;
		if (Dir.x < 0){
			scale.x = -scale.x;
		}
		if (Dir.x != 0) {
			if (!jumped){
				GetComponent<Animator>().SetInteger("state", 1);
			}
			transform.localScale = scale;

		} else if (!jumped){
			GetComponent<Animator>().SetInteger("state", 0);
		}

		// Steering only adds velocity below the speed cap, so faster motion is kept. For example,
		// with speed 5 and vel.x 2, Dir.x of 1 gives 2 + 5 - 2 = 5 and Dir.x of -1 gives -5. Dir.x
		// of 0 leaves vel.x unchanged.
		if (Mathf.Abs(vel.x) < Mathf.Abs(speed)) {
			vel.x += Dir.x * speed - Mathf.Abs(Dir.x) * vel.x;
		}

		rigidbody2D.velocity = vel;
	}

	void JumpIn() {
		if (grounded){
			Jump();
		}
	}

	void Jump() {
		if (hitting){
			return;
		}
		jumped = true;
		GetComponent<Animator>().SetInteger("state", 3);
		rigidbody2D.AddForce(jumpForce, ForceMode2D.Impulse);
	}

	void OnDestroy() {
		if (effectInstance) {
			Destroy(effectInstance);
		}
		if (transform.parent){
			Destroy(transform.parent.gameObject);
		}
		StopControl();
	
	}

	void StartAttack(){
		// An attack starts only on the ground, and never over one already running.
		if (grounded && !hitting){
			GetComponent<Animator>().SetInteger("state", 2);
			hitting = true;
		}
	}

	public void Hit(){
		// hitOffset is multiplied by localScale.x so the effect mirrors with facing. The ray also
		// points along facing.
		Instantiate(hitEffect, transform.position + hitOffset * transform.localScale.x, Quaternion.identity);
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position + attack.rayOffset, Vector3.right * transform.localScale.x, attack.distance);
		foreach(RaycastHit2D hit in hits){
			if (hit.transform.GetComponent<Enemy>()){
				hit.transform.GetComponent<Enemy>().TakeDamage(attack.damage, gameObject, false);
			}
			// Destructible objects get a direct call. Any other hit object gets an optional
			// TakeDamageWorld message.
			if (hit.transform.GetComponent<Destructible>()){
				hit.transform.GetComponent<Destructible>().TakeDamageWorld(attack.damage);
			} else {
				hit.transform.SendMessage("TakeDamageWorld", attack.damage, SendMessageOptions.DontRequireReceiver);
			}
		}

	}

	public void Reset(){
		hitting = false;
	}

	void OnHitInput() {
		StartAttack ();
	}

	void StopControl() {
		if (main){
			main.GetComponent<CameraController>().hero = Hero.instance.transform;
		}
		Hero.instance.transferInputTo = null;
		Hero.instance.god = false;
		main.GetComponent<CameraController>().lookAtPlayer = true;
		Hero.instance.StopLanding();
	}

	void DoBehaviour() {
		StopControl();
	}

	public void TeleportToHero(){
		// Places the demon 2 units above the hero. Death_Zone calls this when the demon enters it.
		transform.position = Hero.instance.transform.position + Vector3.up * 2;
	}

	void CheckGrounded() {
		// While rising after a jump, the ground check is skipped so that the launch surface does
		// not count as a landing.
		if (jumped){
			if (rigidbody2D.velocity.y > 0){
				grounded = false;
				return;
			}
		}
		if (hitting){
			return;
		}
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position , - Vector2.up, check.dist, check.groundedMask);
		foreach (RaycastHit2D hit in hits) {
			// Trigger colliders are ignored. The first solid hit counts, and a change from
			// airborne to grounded ends the jump.
			if (!hit.collider.isTrigger){
				if (!grounded){
					
					Debug.Log("Demon Jump");
					GetComponent<Animator>().SetInteger("state", 0);
					jumped = false;
				}
				grounded = true;
				return;
			} else {
				grounded = false;
			}

		}
		grounded = false;
		return;
	}

	void InputMove(Vector3 input) {
		Input = input;
	}
}
