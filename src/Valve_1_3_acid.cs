/*
 * Once the sibling Valve reaches exactly 1, hides the emitter and reports one ready valve to the
 * acid room controller.
 */
using UnityEngine;

public class Valve_1_3_acid : MonoBehaviour {

    public ParticleSystem emmiter;

	void Start () {
	
	}
	
	void Update () {
        if (GetComponent<Valve>().position == 1)
        {
          emmiter.gameObject.SetActive(false);
          GameObject.Find("1_3_AcidRoomController").GetComponent<Env_1_3_AcidRoomController>().valveReady++;
          // Disabling stops Update, so valveReady is raised only once.
          enabled = false;
        }
	}
}
