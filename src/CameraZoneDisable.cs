using UnityEngine;

/// <summary>
/// Отключает камеру при входе
/// </summary>
public class CameraZoneDisable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.transform == Hero.instance.transform)
		{
			// Only the hero counts; other colliders are ignored.
			Camera.main.transform.GetComponent<CameraController>().lookAtPlayer = false;
		}
	}
	
	void OnTriggerExit2D(Collider2D coll) 
	{
		if(coll.transform == Hero.instance.transform)
		{
			Camera.main.transform.GetComponent<CameraController>().lookAtPlayer = true;
		}
	}
}
