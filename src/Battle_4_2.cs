/*
 * Wave spawner: every rate seconds while nloCount is positive, it starts a coroutine that drops a
 * row of UFOs at a random height. NLODie counts down once per UFO. At zero, the boss is activated
 * and flown in, and this spawner destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Battle_4_2 : MonoBehaviour
{
		public NLO_4_2 ufoPrefab;
		public float offset;
		float timer = 0;
		public float rate;

		public float rowRate;

		public int nloCount;

		public static Battle_4_2 instance;

		public Boss_4_2_NLO boss;

		public Vector2 row;

		public bool spawning = true;

	void Start ()
	{
				instance = this;

				GUIManager.instance.useVerticalAxis = true;


				timer = rate;

				boss.gameObject.SetActive (false);
	}
	
		// Update is called once per frame
		void Update ()
		{
				timer -= Time.deltaTime;
				if (timer <= 0 && nloCount > 0) {
						SpawnUFO ();
				}

				if (nloCount <= 0) {
						boss.gameObject.SetActive (true);
						boss.FlyIntoBattle ();
						Destroy (gameObject);
				}
		}

		void SpawnUFO ()
		{
				timer = rate;

				StartCoroutine (SpawnRow ());
		}

		IEnumerator SpawnRow ()
		{
				Vector3 pos = transform.position + Vector3.up * Random.Range (-offset, offset);
				// Integer Random.Range excludes the upper bound, so row (2, 5) gives 2 to 4 UFOs,
				// spawned rowRate seconds apart at one shared position.
				int r = Random.Range ((int)row.x, (int)row.y);
				for (int i = 0; i < r; i++) {
						Instantiate (ufoPrefab, pos, Quaternion.identity);
						yield return new WaitForSeconds (rowRate);
				}
		}

		public void NLODie ()
		{
				nloCount--;
		}
}
