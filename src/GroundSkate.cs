/*
 * A skate platform that carries either the hero or a GroundSkateObj, never both at once. While it
 * carries the hero, it is parented to the hero and pinned below it each LateUpdate until the hero
 * leaves the ground. While it carries an object, it turns solid and physics-driven, and the hero
 * pushes it by standing against it. TakeDamage removes it with an effect once health runs out.
 */
using UnityEngine;
using System.Collections;

public class GroundSkate : MonoBehaviour {

	public GroundSkateObj connectedObject;
	private bool withPlayer;
	private bool withObj;
	/// <summary>
	/// Vertical gap kept between the hero's position and the skate while it is carried.
	/// </summary>
	private float offset = 2.7f;
	public int health = 10;
	/// <summary>
	/// Set by the trigger when the hero arrives on a skate doing a trick; LateUpdate then attaches
	/// the skate once the hero is within 3 units vertically.
	/// </summary>
	private bool ready;

	public GameObject destroyEffect;

	void Start () {
		collider2D.isTrigger = true;	
	}
	
	void LateUpdate () {
		if (ready) {
			if(Mathf.Abs(Hero.instance.transform.position.y - transform.position.y) < 3)
			{
			PossessByPlayer();
	
			}
		}
		if (withPlayer) {
			Vector3 pos = transform.position;
			pos.x = Hero.instance.transform.position.x;
			pos.y = Hero.instance.transform.position.y - offset;
			transform.position = pos;
			if(!Hero.instance.grounded)
			{
				UnPossess();
			}
		}
		if (withObj) {
			// The angular velocity is the signed angle back to upright; a 10° tilt gives -10
			// degrees per second.
			rigidbody2D.angularVelocity = Mathf.DeltaAngle(transform.eulerAngles.z, 0 );
		}
	}

	public void ConnectObj(GroundSkateObj obj)
	{
		if (withPlayer) {
			return;
		}
		// The roles swap: the skate becomes solid and dynamic, and the object becomes a kinematic
		// trigger parented to it, so it rides along.
		collider2D.isTrigger = false;
		rigidbody2D.isKinematic = false;
		connectedObject = obj;
		connectedObject.transform.parent = transform;
		obj.rigidbody2D.isKinematic = true;
		obj.collider2D.isTrigger = true;
		withObj = true;
	}
	public void DisconnectObj(GroundSkateObj obj)
	{
		collider2D.isTrigger = true;
		rigidbody2D.isKinematic = true;
		connectedObject.transform.parent = null;
		connectedObject = null;
		obj.rigidbody2D.isKinematic = false;
		obj.collider2D.isTrigger = false;
		withObj = false;
	}
	public void PossessByPlayer()
	{
		if (withObj) {
			return;		
		}
		// Clearing ready stops LateUpdate from attaching the skate again every frame.
		ready = false;
		withPlayer = true;
		rigidbody2D.isKinematic = true;
		transform.parent = Hero.instance.transform;
		Hero.instance.interactionObject = gameObject;
		StartCoroutine (Adjust ());

	}

	public void UnPossess()
	{
		withPlayer = false;
		rigidbody2D.isKinematic = false;
		transform.parent = null;
		if (Hero.instance.interactionObject == gameObject) {
			Hero.instance.interactionObject = null;		
		}
	}

	public void Push(float x)
	{
		if (rigidbody2D) {
			rigidbody2D.velocity += Vector2.right * x;
			rigidbody2D.angularVelocity = 0;
		}
	}

	private IEnumerator Adjust()
	{
		// Slides toward the hero's x at 4 units per second; MoveTowards lands exactly on the
		// target, so the loop ends.
		while(transform.position.x != Hero.instance.transform.position.x)
		{
			Vector3 pos = transform.position;
			pos.x = Hero.instance.transform.position.x;
			transform.position = Vector3.MoveTowards (transform.position, pos, Time.deltaTime * 4);
			yield return new WaitForEndOfFrame();
		}

	}

	private void ChangeColor(Color col)
	{
		if (GetComponent<SpriteRenderer> ()) {
			GetComponent<SpriteRenderer> ().color = col;		
		}
	}

	private IEnumerator Blink()
	{
		ChangeColor (Color.red);
		yield return new WaitForSeconds (0.1f);
		ChangeColor (Color.white);
	}
	private void OnCollisionStay2D(Collision2D col)
	{
		if (col.transform == Hero.instance.transform) {
			if(!Hero.instance.onSkate){
				if(withObj)
				{

				// Pushes by a tenth of the hero's horizontal input, but only when the skate
				// carries an object and the hero is not on a skate.
				Push(Hero.instance.inputH / 10);
				}
			}
		}
	}

	void DoJump ()
	{
		UnPossess ();
	}

	void ChangeState ()
	{
		UnPossess ();
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.transform == Hero.instance.transform) {
			if(Hero.instance.onSkate && Hero.instance.trick)
			{
				ready = true;
			}
		}
	}

	public bool CheckPlayer()
	{
		return withPlayer;
	}
	public void TakeDamage(int damage)
	{
		health -= damage;
		if(health <= 0)
		{
			Destroy ();		
		}
	}

	private void Destroy()
	{
		// UnPossess runs first so the hero's interactionObject does not keep pointing at the
		// removed skate; Unity defers the destroy to the end of the frame, so the position is
		// still readable for the effect.
		UnPossess ();
		Destroy (gameObject);
		Instantiate (destroyEffect, transform.position, Quaternion.identity);
	}

}
