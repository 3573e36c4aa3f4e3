using UnityEngine;

/// <summary>
/// One-way wall: solid until the hero comes within 3, then passable until he is again left of it.
/// </summary>
public class loop : MonoBehaviour {

	public bool collidble;
	public GameObject hero;

	// Use this for initialization
	void Start () {
		hero = GameObject.Find("Hero");
	}
	
	// Update is called once per frame
	void Update () {
		if (hero){
			Vector3 player = hero.transform.position;
			// Applies the previous frame's state, so changes take effect one frame later.
			collider2D.isTrigger = !collidble;

			// пройдена ли стена?
			if (Vector3.Distance(player, transform.position) < 3.0f){
				collidble = false;
			}

			// если вернулись обратно
			if (player.x < transform.position.x){
				collidble = true;
			}


		}
	}
}
