/*
 * Holds a clown frozen under a balloon until Drop is called: Start stops its enemy logic, makes
 * its body kinematic and disables its child animator, and Drop restores all three and unparents
 * it.
 */
using UnityEngine;

public class BaloonLogic : MonoBehaviour
{
	public Transform clown;
	bool backup_kinematic;

	void Start()
	{
		clown.GetComponent<Enemy>().doLogic = false;
		backup_kinematic = clown.GetComponent<Rigidbody2D>().isKinematic;
		clown.GetComponent<Rigidbody2D>().isKinematic = true;
		if (clown.GetChild(0).GetComponent<Animator>())
		{
			clown.GetChild(0).GetComponent<Animator>().enabled = false;
		}
	}

	public void Drop()
	{
		Debug.Log("drop clown from baloon!");
		clown.GetComponent<Enemy>().doLogic = true;
		clown.GetComponent<Rigidbody2D>().isKinematic = backup_kinematic;
		if (clown.GetChild(0).GetComponent<Animator>())
		{
			clown.GetChild(0).GetComponent<Animator>().enabled = true;
		}
		clown.parent = null;
	}
}
