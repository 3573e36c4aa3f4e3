/*
 * Moves the object along its local right axis each frame and raycasts over the stretch it has just
 * travelled, so fast movement does not skip colliders on mask.
 */
using UnityEngine;

public class PilaProjectile : MonoBehaviour
{
	public float speed;
	public int damage;
	 Vector3 lastPos;
	public LayerMask mask;

	public PilaProjectile()
	{
	}

	// Use this for initialization
	void Start()
	{
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.Translate(Vector3.right * Time.deltaTime * speed);
		
		float dist = Vector3.Distance(lastPos, transform.position);
		Vector2 dir = transform.position - lastPos;
		RaycastHit2D hit = Physics2D.Raycast(lastPos, dir, dist, mask);
		if (hit.collider != null)
		{
			Hit(hit.collider.gameObject);
		}
		
		lastPos = transform.position;
	}

	void Hit(GameObject go)
	{
		if (go == Hero.instance.gameObject)
			return;

		if (go.GetComponent<Hero>())
			Hero.instance.TakeDamage(damage);
		if (go.GetComponent<Enemy>())
			go.GetComponent<Enemy>().TakeDamage(damage, Hero.instance.gameObject, false);
		// Every object hit also receives TakeDamageWorld, which NLO_4_2 handles; objects without
		// that method ignore the message.
		go.SendMessage("TakeDamageWorld", damage, SendMessageOptions.DontRequireReceiver);
	}
}
