/*
 * Moves the train along x at speed units per second, with dir setting the sign. It damages the
 * hero on contact. Once its TearInteractor reports a tear, the tear and the train are destroyed
 * after 3.5 seconds.
 */
using UnityEngine;

public class Train : MonoBehaviour {

	public float speed = 60;

	public int dir = 1;

	public int damage = 10;

	void Start () {

	}

	void Update () {
	
		transform.Translate(Vector3.right * speed * dir * Time.deltaTime);

		if(GetComponent<TearInteractor>().curTear != null){
			Destroy(GetComponent<TearInteractor>().curTear.gameObject, 3.5f);
			Destroy(gameObject, 3.5f);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.transform == Hero.instance.transform){
			// Integer division halves the damage and drops the remainder: 10 gives 5, 11 gives 5.
			Hero.instance.TakeDamage(damage / 2);
		}
	}

}
