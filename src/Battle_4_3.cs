/*
 * Scripted ship battle, started once when something enters this trigger. Three enemy drakkars in
 * turn fly to point, drop their enemies in pairs and fall once all are cleared. Afterwards the
 * player's drakkar has B_Move disabled and is driven to endPoint.
 */
using UnityEngine;
using System.Collections;

public class Battle_4_3 : MonoBehaviour
{
	public Battle_4_3_EnemyDrakkar[] drakkars;

	public Transform point;
	public Transform endPoint;
	public bool battleStarted;
	public Transform playerDrakkar;
	public float endDrakkarSpeed = 10;

	// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		IEnumerator Battle ()
		{
				//phase 1
				drakkars [0].FlyTo (point.transform.position);
				// This relies on the drakkar's MoveTowards landing exactly on point; Unity's
				// Vector3 == also tolerates tiny float differences.
				while (drakkars[0].transform.position != point.transform.position) {
						yield return new WaitForEndOfFrame ();
				}
				yield return new WaitForSeconds (1);
				drakkars [0].DropEnemies (2);
				
				// Dropped enemies stay in the list until they are destroyed and pruned, so this
				// waits for the first pair to die. With four enemies aboard, the count then reads
				// two.
				while (drakkars[0].enemies.Count != 2)
						yield return new WaitForEndOfFrame ();
				
				drakkars [0].DropEnemies (2);
				while (drakkars[0].enemies.Count > 0) {
						yield return new WaitForEndOfFrame ();
				}
				drakkars [0].Fall ();
				yield return new WaitForSeconds (1);
				//phase 2
				drakkars [1].FlyTo (point.transform.position);
				while (drakkars[1].transform.position != point.transform.position) {
						yield return new WaitForEndOfFrame ();
				}
				yield return new WaitForSeconds (1);
				drakkars [1].DropEnemies (2);
				
				while (drakkars[1].enemies.Count != 2)
						yield return new WaitForEndOfFrame ();
				
				drakkars [1].DropEnemies (2);
				while (drakkars[1].enemies.Count > 0) {
						yield return new WaitForEndOfFrame ();
				}
				drakkars [1].Fall ();
				yield return new WaitForSeconds (1);
				//phase 3

				drakkars [2].FlyTo (point.transform.position);
				while (drakkars[2].transform.position != point.transform.position) {
						yield return new WaitForEndOfFrame ();
				}
				yield return new WaitForSeconds (1);
				drakkars [2].DropEnemies (2);
				
				// The third drakkar drops three pairs, so the waits step through counts of four,
				// then two, then zero.
				while (drakkars[2].enemies.Count != 4) {
						yield return new WaitForEndOfFrame ();
				}
				
				drakkars [2].DropEnemies (2);

				while (drakkars[2].enemies.Count != 2) {
						yield return new WaitForEndOfFrame ();
				}
				drakkars [2].DropEnemies (2);
				while (drakkars[2].enemies.Count > 0) {
						yield return new WaitForEndOfFrame ();
				}
				drakkars [2].Fall ();
				playerDrakkar.GetComponent<B_Move> ().enabled = false;
				Vector3 pos1 = endPoint.position;
				// The player's ship first slides to endPoint's x at its current height, then moves
				// straight to endPoint.
				pos1.y = playerDrakkar.position.y;
				while (playerDrakkar.position != pos1) {
						playerDrakkar.position = Vector3.MoveTowards (playerDrakkar.position, pos1, Time.deltaTime * endDrakkarSpeed);
						yield return new WaitForEndOfFrame ();
				}
				Vector3 pos2 = endPoint.position;
				while (playerDrakkar.position != pos2) {
						playerDrakkar.position = Vector3.MoveTowards (playerDrakkar.position, pos2, Time.deltaTime * endDrakkarSpeed);
						yield return new WaitForEndOfFrame ();
				}
		}

	void OnTriggerEnter2D(Collider2D col)
	{
		// The flag stops later trigger entries from starting a second Battle.
		if(!battleStarted)
		{
			battleStarted = true;
			StartCoroutine(Battle());
		}
	}
}
