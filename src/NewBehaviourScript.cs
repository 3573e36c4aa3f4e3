using UnityEngine;

/// <summary>
/// Empty component; attaching it adds no behaviour beyond a plain MonoBehaviour.
/// </summary>
public class NewBehaviourScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
