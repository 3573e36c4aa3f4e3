/*
 * Runs enemy waves that start disabled. DoBehaviour plays an intro cutscene, starts the tubes'
 * attack, then enables each wave once the previous one is destroyed. After the last wave it plays
 * the ending cutscene, fades the tubes, sends DoBehaviour to nextCars and disables block.
 */
using UnityEngine;
using System.Collections;

public class Shosse_Truck_Stages : MonoBehaviour {

	public int wave;
	public Wave[] waves;
	public float spawnRate;
	public CutScene_Points startCutScene;
	public CutScene_Points endCutScene;
	public float wait1Time;
	public float wait2Time;
	public float wait3Time;
	private float timer;
	public bool active;
	public Shosse_Truck_Tubes tubes;
	public GameObject nextCars;
	public GameObject block;

	void Start () {
		DisableEnemies ();
	}

	public void DoBehaviour () {
		active = true;
		StartCoroutine (StartBeh ());
	}

	IEnumerator StartBeh () {
		yield return new WaitForSeconds (3);
		startCutScene.DoBehaviour ();
		yield return new WaitForSeconds (wait1Time);
		tubes.Shoot ();
		yield return new WaitForSeconds (wait2Time);
		SpawnWave ();
	}

	void DisableEnemies () {
		for (int j = 0; j < waves.Length; j++) {
			for (int i = 0; i < waves[j].enemies.Length; i++) {
				waves[j].enemies[i].SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// active turns true before the first wave spawns; the waiting enemies are inactive but not
		// null, so CheckWave stays false until they are destroyed.
		if (!active)
			return;

		if (CheckWave (wave)) {
			Debug.Log ("Next Wave");
			wave++;

			// Clearing the final wave leaves wave equal to waves.Length, and End clears active so
			// Update stops indexing waves.
			if (wave == waves.Length) {
				End ();
			} else {
				SpawnWave ();
			}
		}
	}

	void End () {
		active = false;
		StartCoroutine (EndBeh ());
	}

	IEnumerator EndBeh () {
		yield return new WaitForSeconds (3);
		endCutScene.DoBehaviour ();
		yield return new WaitForSeconds (wait1Time);
		tubes.Fade ();
		yield return new WaitForSeconds (wait3Time);
		nextCars.transform.SendMessage ("DoBehaviour");
		block.SetActive (false);
	}

	/// <summary>
	/// A wave is cleared when every entry is null, as destroyed objects compare equal to null. With
	/// 3 enemies and 2 destroyed, count 2 fails the check, while an empty wave passes at once.
	/// </summary>
	bool CheckWave (int wave) {
		int count = 0;
		for (int i = 0; i < waves[wave].enemies.Length; i++) {
			if (waves[wave].enemies[i] == null) {
				count++;
			}
		}
		if (count == waves[wave].enemies.Length)
			return true;

		return false;
	}

	void SpawnWave () {
		for (int i = 0; i < waves[wave].enemies.Length; i++) {
			waves[wave].enemies[i].SetActive(true);
		}
	}

	[System.Serializable]
	public class Wave
	{
		public GameObject[] enemies;
	}
}
