/*
 * Runs a boss fight whose health is the sum of its guns' health. Start totals maxHP from the guns,
 * shows the boss bar, disables the guns and swaps the music. FlyIntoBattle moves the boss by
 * battleOffset and then starts phase 1. While fighting, Update alternates phases every phase1Time
 * seconds: phase 1 enables the guns, and phase 2 disables them and spawns a sphere. Guns report
 * their destruction through GunDestroyed, and the second report starts the win sequence, which
 * stops the per-frame health bar updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_2_NLO : MonoBehaviour {

	public GameObject[] guns;

	public GameObject laserSpherePrefab;

	public Vector3 battleOffset;

	public Vector3 startPos;

	public Transform[] laserSpherePoints;
	GameObject[] laserSpheres;

	float timer;

	public float phase1Time;

	public int phase;

	bool fighting;

	public float currentHP;
	public float maxHP;

	public Transform spherePoint;

	public GameObject spherePrefab;

	public Transition transition;

	public static Boss_4_2_NLO instance;

	int destroyed;

	GameObject sphereInstance;
	bool win;

	public GameObject oldMusic;
	public GameObject newMusic;

	// Use this for initialization
	void Start () 
	{
		instance=this;

		// maxHP is added onto whatever value it already holds; guns at 30 and 40 with a starting
		// value of 0 give 70.
		for(int i=0;i<guns.Length;i++)
			maxHP+=guns[i].GetComponent<Boss_4_2_NLO_Gun>().health;

		BossUI.instance.EnableGUI();
		DisableGuns();

		oldMusic.SetActive(false);
		newMusic.SetActive(true);
	}

	public void FlyIntoBattle()
	{
		startPos=transform.position;
		StartCoroutine(Fly());
	}

	IEnumerator Fly()
	{
		Vector3 pos=startPos+battleOffset;

		// The loop ends on exact equality because MoveTowards lands on the target once the
		// remaining distance fits within one step of 20 units per second times frame time.
		while(transform.position!=pos)
		{
			transform.position=Vector3.MoveTowards(transform.position, pos, Time.deltaTime*20);
			yield return new WaitForEndOfFrame();
		}
		fighting=true;
		StartPhase1();
	}
	
	void StartPhase2()
	{
		// Phase 2 reuses phase1Time, so both phases last the same span.
		timer=phase1Time;
		phase=2;
		DisableGuns();
		SpawnSphere();
	}
	void StartPhase1()
	{
		timer=phase1Time;
		phase=1;
		EnableGuns();
	}

	void DisableGuns()
	{
		foreach(GameObject go in guns)
		{
			if(go!=null)
				go.GetComponent<Boss_4_2_NLO_Gun>().enabled=false;
		}
	}

	void EnableGuns()
	{
		foreach(GameObject go in guns)
		{
			if(go!=null)
				go.GetComponent<Boss_4_2_NLO_Gun>().enabled=true;
		}
	}

	void SpawnSpheres()
	{
		laserSpheres=new GameObject[laserSpherePoints.Length];
		for(int i=0;i<laserSpherePoints.Length;i++)
		{
			GameObject sphere=Instantiate(laserSpherePrefab, laserSpherePoints[i].position, Quaternion.identity) as GameObject;
			sphere.transform.parent=transform;
			laserSpheres[i]=sphere;
		}
	}

	void Win()
	{
		StartCoroutine(WinCutScene());
	}

	IEnumerator WinCutScene()
	{
		win=true;

		if(sphereInstance)
		{
			sphereInstance.GetComponent<Boss_4_2_NLO_Sphere>().Explode();
			Destroy(sphereInstance);
		}

		// The bar is set to zero here because Update returns early once win is set and would
		// otherwise leave the bar at its last value.
		BossUI.instance.SetHPBar(0, maxHP);

		GameObject dragon=Dragon_4_2.instance.gameObject;
		Dragon_4_2.instance.enabled=false;

		GUIManager.instance.useVerticalAxis = false;


		// First leg: with its own script disabled, the dragon is pulled toward spherePoint at 25
		// units per second until it is within 60 units. Then the vertical control is hidden, the
		// icon is switched and the transition starts.
		while(Vector3.Distance(dragon.transform.position, spherePoint.position)>60)
		{
			dragon.transform.position=Vector3.MoveTowards(dragon.transform.position, spherePoint.position, Time.deltaTime*25);
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("Test");
		GUIManager.instance.HideVerticalControl();
		GUI_Zone_Helper.instance.SwitchToBasicAttackIcon();
		transition.Do();

		// Second leg: the dragon continues to the exact point.
		while(Vector3.Distance(dragon.transform.position, spherePoint.position)>0)
		{
			dragon.transform.position=Vector3.MoveTowards(dragon.transform.position, spherePoint.position, Time.deltaTime*25);
			yield return new WaitForEndOfFrame();
		}
	}

	void DestroySpheres()
	{
		if(laserSpheres==null)
			return;

		for(int i=0;i<laserSpheres.Length;i++)
		{
			Destroy(laserSpheres[i]);
		}
		laserSpheres=new GameObject[0];
	}

	/// <summary>
	/// Returns to phase 1 at once, which also restarts the phase timer.
	/// </summary>
	public void SphereDestroyed()
	{
		StartPhase1();
	}

	void SpawnSphere()
	{
		// A sphere still on its run when phase 2 comes again is removed, so the win reaches the only one.
		if(sphereInstance)
			Destroy(sphereInstance);
		sphereInstance = Instantiate(spherePrefab, spherePoint.transform.position, Quaternion.identity) as GameObject;
	}

	public void GunDestroyed()
	{
		destroyed++;
		// The win starts on exactly the second report. A gun ignores damage after it is destroyed,
		// so each gun reports only once.
		if(destroyed==2)
		{
			Win();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// currentHP is rebuilt every frame from the guns still present; destroyed guns compare
		// equal to null and add nothing.
		currentHP=0;
		if(win)
			return;

		for(int i=0;i<guns.Length;i++)
		{
			if(guns[i]!=null)
				currentHP+=guns[i].GetComponent<Boss_4_2_NLO_Gun>().health;
		}
		BossUI.instance.SetHPBar(currentHP, maxHP);
	
		if(fighting)
		{
			timer-=Time.deltaTime;

			// Overshoot is not carried over, so each new phase starts with a full phase1Time.
			if(timer<=0)
			{
				if(phase==1)
				{
					StartPhase2();
				}
				else
				{
					StartPhase1();
				}
			}
		}

	}
} 
