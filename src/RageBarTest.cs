using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class RageBarTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
