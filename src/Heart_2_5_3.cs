/*
 * A heart that calls its drop spawner as health crosses set thresholds. On death, it detaches and
 * shows a shake object and starts the win behaviour.
 */
using UnityEngine;

public class Heart_2_5_3 : Heart_2_5 {

	public GameObject[] objects;

	public static Heart_2_5_3 instance;

	public DropsSpawner dropSpawner;

	public int[] spawns;

	int currentSpawn;

	public GameObject shake;

	public B_Win win;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start ();
		instance=this;
		startHealth=health;
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update ();
	}

	protected override void TakeDamageWorld(int dam)
	{
		if(!canBeDamaged)
			return;


		if(currentSpawn<spawns.Length)
		{
			// The check uses the health the hit will leave, before the base class applies the
			// damage, and at most one threshold fires per hit. With thresholds 70 and 40, 100
			// health taking 35 leaves 65 and triggers the first spawn.
			if(health-dam<=spawns[currentSpawn])
			{
				if(dropSpawner)
				dropSpawner.Spawn();

				currentSpawn++;
			}
		}
		base.TakeDamageWorld(dam);
	}

	public override void Died()
	{
		shake.transform.parent = null;
		shake.gameObject.SetActive(true);

		win.DoBehaviour();
	}
	void End()
	{
		Game.instance.Win();
	}
}
