/*
 * Spawns trains while the hero stands in this trigger. Entering sets on, claims the hero's
 * interactionObject and restarts the timer, so the first train comes spawnRate seconds later. Each
 * spawn picks left or right with equal odds. It places a warning icon on that side of the camera
 * and destroys the icon and the train after set delays. Update plays the zone's audio once the
 * current train is within 200 units of the hero. DoTrick drops a tear prefab in front of the hero
 * that lasts 10 seconds.
 */
using UnityEngine;

public class TrainsZone : MonoBehaviour {

	public GameObject tearPrefab;

	public GameObject trainPrefab;

	public Transform spawnPointR;
	public Transform spawnPointL;

	public GameObject curTrain;

	public float spawnRate;
	private float timer;

	public bool on;

	public GameObject iconPrefab;

	private GameObject icon;

	void OnTriggerEnter2D(Collider2D col){
		if(col.transform == Hero.instance.transform){
			on = true;
			Hero.instance.interactionObject = gameObject;
			timer = spawnRate;
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(col.transform == Hero.instance.transform){
			on = false;
			Hero.instance.interactionObject = null;

		}
	}

	void Update () {

		timer -= Time.deltaTime;

		// Trains come only while the hero is inside.
		if(on && timer <= 0){
			// Random.Range with ints excludes the maximum, so this yields 0 or 1.
			int chance = Random.Range(0, 2);
			if(chance == 1)
				SpawnTrain(true);
			else
				SpawnTrain(false);
		}

		if(curTrain){
			if(!audio.isPlaying)
			{
				if(Vector2.Distance(curTrain.transform.position, Hero.instance.transform.position) < 200)
					audio.Play();
			}
		}
	}

	void SpawnTrain(bool fromRight){
		timer = spawnRate;
		icon = Instantiate(iconPrefab, transform.position, Quaternion.identity) as GameObject;
		if(fromRight){
			curTrain = Instantiate(trainPrefab, spawnPointR.transform.position, Quaternion.identity) as GameObject;
			curTrain.GetComponent<Train>().dir = -1;

			icon.transform.position = Camera.main.transform.position;
			// Translate works in the icon's local space: 10 units to the right and 5 forward of
			// the camera, then parented so it moves with the view.
			icon.transform.Translate(10, 0, 5);
			icon.transform.parent = Camera.main.transform;
		}
		else{
			curTrain = Instantiate(trainPrefab, spawnPointL.transform.position, Quaternion.identity) as GameObject;
			curTrain.GetComponent<Train>().dir = 1;

			icon.transform.position = Camera.main.transform.position;
			icon.transform.Translate(-10, 0, 5);
			icon.transform.parent = Camera.main.transform;
		}

		// With spawnRate 20, the icon lasts 15 seconds and the train lasts 20.
		Destroy(icon, spawnRate - 5);
		Destroy(curTrain, spawnRate);
	}

	void DoTrick(){
		// The hero's x scale sets the side: scale 1 places the tear 10 units right, and -1 places
		// it 10 units left.
		Vector3 pos = Hero.instance.transform.position + Vector3.right * Hero.instance.transform.localScale.x * 10;
		GameObject tear = Instantiate(tearPrefab, pos, Quaternion.identity) as GameObject;
		Destroy(tear, 10);
	}
}
