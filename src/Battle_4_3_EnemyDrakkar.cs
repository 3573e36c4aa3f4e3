/*
 * Enemy ship driven by Battle_4_3: FlyTo moves it to a target. While it sits there, Update prunes
 * destroyed enemies from enemies every frame, and the battle script polls that count. Fall waits
 * two seconds, then makes the ship drift and spin as a trigger and destroys it eight seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Battle_4_3_EnemyDrakkar : MonoBehaviour
{
		bool moving = false;
		Vector3 pos;
		public float speed;

		public List<Enemy> enemies = new List<Enemy> ();
		List<Enemy> enemiesOnDrakkar = new List<Enemy> ();

		bool falling = false;

		public Collider2D col;

		public Vector3 fallSpeed = new Vector3 (4, -7, 0);
		public Vector3 fallRot = new Vector3 (0, 0, -5);

	// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (falling) {
						transform.Translate (fallSpeed * Time.deltaTime);
						transform.Rotate (fallRot * Time.deltaTime);
						return;
				}
				if (moving) {
						transform.position = Vector3.MoveTowards (transform.position, pos, Time.deltaTime * speed);
						if (transform.position == pos) {
								moving = false;
						}
				}
				// This runs even after moving stops, so pruning continues for as long as the ship
				// stays at pos.
				if (transform.position == pos) {
						CheckEnemies ();
				}
		}

		public void FlyTo (Vector3 p)
		{
				moving = true;
				pos = p;
		}

		public void DropEnemies (int count)
		{
				// Dropping always takes the first entries of the list. Dropped enemies stay listed
				// until destroyed, so a second call reaches the next pair only after the first
				// pair is gone.
				for (int i = 0; i < count; i++) {
						if (i < enemies.Count) {
								enemies [i].StartTeleport ();
								enemies [i].transform.parent = null;
								enemiesOnDrakkar.Add (enemies [i]);
						}
				}
		}

		public void Fall ()
		{
				StartCoroutine (StartFall ());
		}

		IEnumerator StartFall ()
		{
				yield return new WaitForSeconds (2);
				falling = true;
				moving = false;
				col.isTrigger = true;
				Destroy (gameObject, 8);
		}

		void CheckEnemies ()
		{

				List<Enemy> ens = new List<Enemy> ();
				foreach (Enemy e in enemies) {
						if (e != null)
								ens.Add (e);
				}
				enemies = ens;
				
		}
}
