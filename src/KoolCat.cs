/*
 * A pickup: when the hero touches it, it removes itself, passes hpAdd to UpKoolCat and spawns the
 * effect.
 */
using UnityEngine;

public class KoolCat : MonoBehaviour {

	public float hpAdd;

	public GameObject effect;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionEnter2D(Collision2D col){
		if(col.transform==Hero.instance.transform){
			Destroy(gameObject);
			HeroStats.instance.UpKoolCat(hpAdd);
			Instantiate(effect,transform.position,Quaternion.identity);
		}
	}
}
