/*
 * Keeps this object under the CameraController's camera on x and scrolls its texture horizontally
 * with time; until an active camera is held, it looks one up each frame.
 */
using UnityEngine;

public class Enviroment_1_3 : MonoBehaviour {
	
	private Vector2 offset;
	public float speed;
	public float l;
	Camera cam;
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
		if (cam && cam.gameObject.activeSelf) {	
			Vector3 tempPos = transform.position;
			tempPos.x = cam.transform.position.x;
			transform.position = tempPos;
			
			if (renderer) {
				offset.x = Time.time * speed;
				renderer.material.mainTextureOffset = offset;
			}
		}else{
			cam = FindObjectOfType<CameraController>().camera;
		}
		
	}
}
