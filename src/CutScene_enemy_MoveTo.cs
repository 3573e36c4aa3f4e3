/*
 * While active is set, walks this object toward the target and drives its first child's animator
 * Speed, then stops.
 */
using UnityEngine;

public class CutScene_enemy_MoveTo : MonoBehaviour {

	public float speed;
	public Transform target;
	public bool active;

	void Start () {
	
	}
	
	void Update () {
		if (active){
			transform.GetChild(0).GetComponent<Animator>().SetFloat("Speed", 1f);
			transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * speed);
			// Only horizontal distance is checked, so the walk stops within 0.5 units in x even if
			// y still differs.
			if (Mathf.Abs(transform.position.x - target.position.x) < 0.5f){
				transform.GetChild(0).GetComponent<Animator>().SetFloat("Speed", 0f);
				active = false;
			}
		}
	}
}
