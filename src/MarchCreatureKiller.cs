/*
 * On DoBehaviour, spawns the effect at the creature's position and destroys the creature, but only
 * when both are assigned.
 */
using UnityEngine;

public class MarchCreatureKiller : MonoBehaviour {

	public GameObject effect;
	public GameObject creature;

	void DoBehaviour () {
		if (effect && creature) {
			Instantiate (effect, creature.transform.position, Quaternion.identity);
			Destroy(creature);
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
