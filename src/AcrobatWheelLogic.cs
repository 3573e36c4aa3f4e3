/*
 * Spawns one acrobat per spawn point, flies each through a randomized hop toward a point on a
 * wheel, then pins them all to the wheel and re-enables this object's own Enemy. Start launches
 * Assemble, which builds every acrobat and its five-waypoint path in one frame. ReadyNotify counts
 * calls and, from the eighth on, parents each acrobat to its target point. FallApart expects
 * Assemble to have filled the acrobats array.
 */
using UnityEngine;
using System.Collections;

public class AcrobatWheelLogic : MonoBehaviour
{
	public Transform[] acrobat_spawn_points;
	public Transform[] acrobat_land_points;
	public Transform[] acrobat_target_points;
	public GameObject acrobat_prefab;
	GameObject[]      acrobats;

	public Sprite	  pose;
	int ready_counter;
	bool ready;

	public float waitBeforeCombiningIntoWheel = 5;

	public float offset = 5;
	public float height_offset = 2;

	void Start()
	{
		StartCoroutine("Assemble");
	}

	public IEnumerator Assemble()
	{
		// Sized by the spawn points; the land and target arrays are read at the same index, so
		// they must be at least as long.
		acrobats = new GameObject[acrobat_spawn_points.Length];
		for (int a = 0; a < acrobat_spawn_points.Length; a++)
		{
			acrobats[a] = (GameObject)Instantiate(acrobat_prefab, acrobat_spawn_points[a].position, Quaternion.identity);
			acrobats[a].GetComponent<Enemy>().canBeKilled = false;
			
			//set up waypoints
			acrobats[a].GetComponent<Enemy>().fly.waypoints = new Transform[5] {acrobat_spawn_points[a], acrobat_land_points[a], null, null, acrobat_target_points[a]};

			int rand_dir = Random.Range(0, 2);
			float dir_mod = 1;
			{
				if (rand_dir == 0)
				{
					dir_mod = -1;
				}

				// A value of 0 raises the first generated point by height_offset, while 1 keeps it
				// level; the choice is also stored on the Enemy.
				int rand_trajectory_and_anim = Random.Range(0, 2);
				acrobats[a].GetComponent<Enemy>().rand_trajectory_and_anim = rand_trajectory_and_anim;
				float traj_offset = 0;
				if (rand_trajectory_and_anim == 0)
				{		
					traj_offset = height_offset;
				}

				GameObject point1 = new GameObject("acrobat_point1");
				// With offset 5 and dir_mod -1, both points sit 2.5 units left of the landing
				// point; with trajectory 0 and height_offset 2, point1 is also 2 units higher.
				point1.transform.position = acrobat_land_points[a].position + new Vector3(dir_mod*offset*0.5f, traj_offset, 0);
				GameObject point2 = new GameObject("acrobat_point2");
				point2.transform.position = acrobat_land_points[a].position + new Vector3(dir_mod*offset*0.5f, 0, 0);
				acrobats[a].GetComponent<Enemy>().fly.waypoints[2] = point1.transform;
				acrobats[a].GetComponent<Enemy>().fly.waypoints[3] = point2.transform;
				acrobats[a].GetComponent<Enemy>().fly.align_rot_to_waypoint = true;
			}

			acrobats[a].GetComponent<Enemy>().transform.localScale = Vector3.one;

			acrobats[a].GetComponent<SpriteRenderer>().sprite = pose;

			acrobats[a].GetComponent<Enemy>().overrideFacingRight = true;
		}

		yield return null;
	}

	public void ReadyNotify()
	{
		if (ready) return;

		ready_counter++;
		// The count of eight is fixed and does not depend on how many acrobats were spawned.
		if (ready_counter >= 8)
		{

			//pinning to wheel
			for (int a = 0; a < acrobat_spawn_points.Length; a++)
			{
				acrobats[a].transform.parent = acrobat_target_points[a];
				// With a zero local offset the acrobat now moves with its target point.
				acrobats[a].transform.localPosition = Vector3.zero;
				acrobats[a].GetComponent<Enemy>().enabled = false;
			}

			GetComponent<Enemy>().enabled = true;
		}
	}

	public void FallApart()
	{
		for (int a = 0; a < acrobats.Length; a++)
		{
			// Making the body non-kinematic and unparenting it lets physics drop the acrobat. The
			// 1000 damage is credited to the hero, once the acrobat can be killed again.
			acrobats[a].rigidbody2D.isKinematic = false;
			acrobats[a].transform.parent = null;
			acrobats[a].GetComponent<Enemy>().canBeKilled = true;
			acrobats[a].GetComponent<Enemy>().TakeDamage(1000, Hero.instance.gameObject, false);
		}
	}
}
