/*
 * Spawns rows of bird prefabs from its own position on a fixed interval until nloCount reaches
 * zero, then ends the hero's platform scene and disables itself. Each interval starts a coroutine
 * that places a random number of birds at one random height, one every rowRate seconds. NLODie,
 * reachable through the static instance, lowers the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Battle_5_1 : MonoBehaviour {

	public Bird_5_1 birdPrefab;

	public float offset;


	float timer;
	public float rate;
	public float rowRate;

	public int nloCount;

	public static Battle_5_1 instance;

	public Vector2 row;

	public bool spawning=true;

	// Use this for initialization
	void Start ()
	{
		instance=this;
		timer=rate;

		GUIManager.instance.ShowVerticalControl();
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer-=Time.deltaTime;
	
		// The timer is reset only when a row spawns, so once nloCount is zero no further rows
		// start.
		if(timer<=0 && nloCount>0)
		{
			SpawnUFO();
		}

		if(nloCount<=0)
		{
			Hero_Platform_5_1.instance.End();
			this.enabled = false;
		}
	}

	void SpawnUFO()
	{
		timer=rate;
		StartCoroutine(SpawnRow());
	}

	IEnumerator SpawnRow()
	{
		Vector3 pos=transform.position+Vector3.up*Random.Range(-offset, offset);

		// Integer Random.Range excludes the upper bound, so a row of (2, 5) gives 2, 3 or 4 birds.
		int r=Random.Range((int)row.x, (int)row.y);

		for(int i=0;i<r;i++)
		{
			Instantiate(birdPrefab, pos, Quaternion.identity);
			
			yield return new WaitForSeconds(rowRate);
		}
	}

	public void NLODie()
	{
		nloCount--;
	}
}
