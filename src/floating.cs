/*
 * Sinks the object at downSpeed while the hero touches it, and moves it back to its start position
 * at recoverSpeed after the hero leaves. Leaving starts the up coroutine, which clears down after
 * 0.2 seconds. Touching again within that window stops the coroutine, so the object keeps sinking.
 * A sound plays only while the object moves down.
 */
using UnityEngine;
using System.Collections;

public class floating : MonoBehaviour
{
	Vector3 startPos;
	public float recoverSpeed;
	public float downSpeed;
	public bool down;
	float timer;
	float yVelocity;
	float yLastPos;

	public floating()
	{
	}

	// Use this for initialization
	void Start()
	{
		startPos = transform.position;
		yLastPos = transform.position.y;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (down)
			transform.Translate(Vector3.down * downSpeed * Time.deltaTime, Space.World);
		else
		{
			if (transform.position != startPos)
				transform.position = Vector3.MoveTowards(transform.position, startPos, recoverSpeed * Time.deltaTime);
		}
		
		// This is the change in height per frame, not per second; any negative value counts as
		// moving down.
		yVelocity = transform.position.y - yLastPos;
		if (audio)
		{
			if (yVelocity < 0)
			{
				if (!audio.isPlaying)
					audio.Play();
			}
			else
			{
				if (audio.isPlaying)
					audio.Stop();
			}
		}
		
		yLastPos = transform.position.y;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.transform == Hero.instance.transform)
		{
			down = true;
			StopCoroutine("up");
		}
	}
	
	void OnCollisionExit2D(Collision2D col)
	{
		if (col.transform == Hero.instance.transform)
		{
			StartCoroutine("up");
		}
	}
	
	IEnumerator up()
	{
		yield return new WaitForSeconds(0.2f);
		down = false;
	}
}
