/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class TestColor : MonoBehaviour {

	void Start () {
	}

	void Update () {
	
	}
}
