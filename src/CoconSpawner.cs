/*
 * While on, repeatedly grows a cocoon at point. Each cocoon starts at zero scale, three units back
 * along point.up, then scales up to 0.7 while sliding forward. After that its Cocon script and
 * physics are switched on, and the next one comes waitToSpawn seconds later. Damage taken while
 * canBeDamaged lowers health and ends spawning at zero. StartHide slides the spawner by hidePos
 * and removes the current cocoon.
 */
using UnityEngine;
using System.Collections;

public class CoconSpawner : MonoBehaviour {
	public float growSpeed;
	float t;
	public GameObject coconPrefab;
	public bool on = false;
	public Transform point;
	public GameObject go;
	bool canSpawn;
	public float waitToSpawn = 2f;
	public int health;// start hp
	public bool canBeDamaged;
	public Vector3 hidePos;

	void Start ()
	{
		canSpawn = true;
	}
	void Update ()
	{
		if(canSpawn && on)
		{
			// SpawnCocon clears canSpawn before its first yield, so only one spawn runs at a time.
			StartCoroutine(SpawnCocon());
		}
        if (GetComponent<ColorChanger>())
        {
            GetComponent<ColorChanger>().canBeDamaged = canBeDamaged;
        }
	}
	IEnumerator SpawnCocon()
	{
		canSpawn = false;
		go = Instantiate(coconPrefab,point.position,point.rotation) as GameObject;
		Vector3 fullScale = Vector3.one * 0.7f;
		go.transform.localScale = Vector3.zero;
		// While it grows, the cocoon stays disabled and kinematic, so it neither counts down nor
		// falls.
		go.GetComponent<Cocon>().enabled = false;
		go.rigidbody2D.isKinematic = true;
		go.transform.position -= point.up * 3;
		Debug.Log("End");
		while(go && go.transform.localScale != fullScale)
		{
			Debug.Log("Grow");
			go.transform.localScale = Vector3.MoveTowards(go.transform.localScale,fullScale,Time.deltaTime * growSpeed);
			// Moving at three times the growth rate, it covers 2.1 units in the time the scale
			// takes to reach 0.7.
			go.transform.Translate(point.up * Time.deltaTime * growSpeed * 3,Space.World);
			yield return new WaitForEndOfFrame();
		}
		if(!go){yield break;}
		go.GetComponent<Cocon>().enabled = true;
		go.rigidbody2D.isKinematic = false;
		yield return new WaitForSeconds(waitToSpawn);
		canSpawn = true;
	}

	public void StartHide()
	{
		StartCoroutine("Hide");
        if(go)
		Destroy(go);
		StopCoroutine("SpawnCocon");
	}
	IEnumerator Hide()
	{
		Vector3 pos = transform.position + hidePos;
		while (transform.position != pos)
		{
			transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * 2);
			yield return new WaitForEndOfFrame();
		}
	}

	protected virtual void TakeDamageWorld(int dam)
	{
		if(!canBeDamaged){return;}
		health -= dam;
		if(health <= 0)
		{
			on = false;
			canBeDamaged = false;
		}
	}
}
