/*
 * Scrolls a text object upward every frame and puts it back at its Awake position each time the
 * component is enabled.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	public float speed;

	Vector3 initPos;
	public GameObject text;
	void Awake(){
		initPos = text.transform.position;
	}

	void OnEnable(){
		text.transform.position = initPos;
	}

	void Update () {
		text.transform.Translate(Vector3.up * speed * Time.deltaTime);
	}
}
