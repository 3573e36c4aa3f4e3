using UnityEngine;
using System.Collections.Generic;

public class Drakkar_5_1 : MonoBehaviour 
{
	public List<Enemy> enemies;

	public List<Enemy> enemiesTeleported;

	public bool readyToDrop;

	public int countPerDrop;
	private int dropped;
	private int startEnemies;

	public bool fallOnEmpty;

	public Transform[] points;

	public GameObject infoTo;


	// Use this for initialization
	void Awake () 
	{
		readyToDrop = false;
		// Child enemies are collected and disabled here, and each one is enabled only when it is
		// dropped.
		enemies = GetEnemies();
		startEnemies = enemies.Count;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A new wave drops only once every enemy from the last wave has been destroyed.
		if(readyToDrop && CheckDrop())
			DropEnemies(countPerDrop);
	}

	List<Enemy> GetEnemies() 
	{
		List<Enemy> found = new List<Enemy>();
		for (int i =0, ii = transform.childCount; i < ii; ++i)
						if (transform.GetChild(i).GetComponent<Enemy>())
						{
								found.Add(transform.GetChild(i).GetComponent<Enemy>());
								transform.GetChild(i).GetComponent<Enemy>().enabled = false;
						}
		return found;
	}


	bool CheckDrop()
	{
		// Destroyed enemies compare equal to null, so rebuilding the list removes them. An empty
		// list means the wave is gone.
		List<Enemy> alive = new List<Enemy>();

		for(int i = 0; i < enemiesTeleported.Count; ++i)
			if(enemiesTeleported[i])
			alive.Add(enemiesTeleported[i]);

		enemiesTeleported = alive;

		if(alive.Count == 0)
			return true;

		return false;
	}

	public void DropEnemies(int count)
	{
		enemiesTeleported.Clear();

		Debug.Log("Drop");

		// Drops at most the enemies left, so a short last wave still brings dropped to the start
		// count.
		for(int i = 0; i < count && enemies.Count > 0; ++i)
		{
			if(infoTo)
			infoTo.SendMessage("GetInfo",enemies[0].gameObject,SendMessageOptions.DontRequireReceiver);

			enemies[0].enabled = true;
			enemiesTeleported.Add(enemies[0]);
			enemies.RemoveAt(0);
			++dropped;
		}

		// The ship falls only when the dropped total exactly equals the starting count.
		if (dropped == startEnemies)
			Fall();

	}

	public void Ready()
	{
		GetComponent<Animator>().SetInteger("stage",1);
		readyToDrop = true;
	}

	void PlayFallAnim()
	{
		GetComponent<Animator>().SetInteger("stage",2);
	}

	void Fall()
	{
		// Nothing is left to drop; the fall animation starts three seconds after the last drop.
		readyToDrop = false;
		Invoke("PlayFallAnim",3);
	}
}
