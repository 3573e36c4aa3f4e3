/*
 * ResetPosLeft and ResetPosRight both run ResetPos0, which restarts the jump clip facing the hero
 * and moves the parent by the horizontal distance covered since the previous reset.
 */
using UnityEngine;

public class JumpTest : MonoBehaviour
{
	Vector3		lastPos;

	void Start()
	{
		lastPos = transform.position;
		GetComponent<Animator>().Play("enemy_jumper");
	}

	void ResetPosLeft()
	{
		ResetPos0(true);
	}

	void ResetPosRight()
	{
		ResetPos0(false);
	}

	void ResetPos0(bool left)
	{
		Debug.Log("ResetPos!");
		
		Vector3 tmp = transform.position;
		
		if (Hero.instance.transform.position.x < transform.position.x)
		{
			GetComponent<Animator>().Play ("enemy_jumper_left", -1, 0);
		}
		else
		{
			GetComponent<Animator>().Play ("enemy_jumper", -1, 0);
		}

		transform.parent.position += new Vector3(transform.position.x - lastPos.x, 0, 0);

		lastPos = tmp;
	}
}
