/*
 * Stores a Hero reference; Start and Update are empty.
 */
using UnityEngine;

public class Special_Trick : MonoBehaviour {

	public Hero hero;

	void Start () {
	
	}

	void Update () {
	
	}
}
