/*
 * When the hero enters this trigger, loads scene 2 and stores 2 under Level.
 */
using UnityEngine;

public class EndLevel1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.transform==Hero.instance.transform){
			Application.LoadLevel(2);
			PlayerPrefs.SetInt("Level",2);
		}
	}
}
