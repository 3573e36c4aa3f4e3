/*
 * A heart that activates groups of enemies as its health falls past each wave's threshold. The
 * check runs after each hit, and the wave index then moves on.
 */
using UnityEngine;

public class Heart_2_5_2 : Heart_2_5 {

	public GameObject[] objects;

	public CoconSpawner[] spawners;

	public Wave[] waves;
	public int currentWave;

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void Update ()
	{
		base.Update ();

	}
	void DisableObjects()
	{
		foreach(GameObject obj in objects)
		{
			obj.SetActive(false);
		}
	}
	void EnableObjects()
	{
		foreach(GameObject obj in objects)
		{
			obj.SetActive(true);
		}
	}

	public void SpawnWave()
	{
		foreach(GameObject obj in waves[currentWave].enemies)
		{
			obj.gameObject.SetActive(true);
		}
		currentWave++;
	}

	protected override void TakeDamageWorld(int dam)
	{
		base.TakeDamageWorld(dam);

		// At most one wave spawns per hit. With thresholds 80 and 50, a drop from 90 to 40
		// activates only the first wave; the second comes on the next hit.
		if(currentWave<waves.Length)
		{
			if(health<=waves[currentWave].health)
			{
				SpawnWave();
			}
		}
	}

	[System.Serializable]
	public class Wave
	{
		public int health;
		public GameObject[] enemies;
	}
}
