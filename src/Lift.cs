/*
 * Raises the object l units above its start position once DoTrick sets moveUp, and offers it as
 * the hero's interaction object while the hero is within useRadius.
 */
using UnityEngine;

public class Lift : MonoBehaviour
{
	public bool moveUp;
	public float speed;
	public float l;
	float t;
	Vector3 startPos;
	public float useRadius;

	public Lift()
	{
		
	}
	// Use this for initialization
	void Start()
	{
		startPos = transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 endPos = startPos + Vector3.up * l;
		if (moveUp)
		{
			// t runs from 0 to 1 at speed per second and stops at 1; speed 0.5 takes two seconds.
			t = Mathf.MoveTowards(t, 1, Time.deltaTime * speed);
			transform.position = Vector3.Lerp(startPos, endPos, t);
		}
		
		if (Vector2.Distance(Hero.instance.transform.position, transform.position) <= useRadius)
		{
			Hero.instance.interactionObject = gameObject;
		}
	}

	void DoTrick()
	{
		moveUp = true;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, useRadius);
	}
}
