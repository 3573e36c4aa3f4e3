/*
 * Cutscene started when SpawnFinished arrives. It puts the island into its finish state, waits ten
 * seconds, then shakes the camera and spawns an explosion. After that it stops the camera
 * following the player and glides its look point first to points[0] and then to points[1], at
 * speed units per second.
 */
using UnityEngine;
using System.Collections;

public class CutScene_5_1 : MonoBehaviour
{
	public GameObject explosion;
	public float shakeSpeed;
	public float shakePower;
	public Transform[] points;
	public float speed;	

	void SpawnFinished ()
	{
		StartCoroutine(cutscene());
	}
	
	IEnumerator cutscene ()
	{
		
		Island_5_1.instance.Finish();

		yield return new WaitForSeconds(10);
		
		Camera.main.GetComponent<CameraShake>().ShakeOnce (shakeSpeed, shakePower);
		
		if (explosion)
			Instantiate(explosion, transform.position, transform.rotation);

		CameraController cam = Camera.main.GetComponent<CameraController>();

		cam.lookAtPlayer = false;

		cam.lookPoint = Camera.main.transform.position - cam.GetOffset();

		// MoveTowards lands exactly on its target, so these inequality checks end each loop.
		while(cam.lookPoint != points[0].position)
		{
			cam.lookPoint = Vector3.MoveTowards(cam.lookPoint,points[0].position,Time.deltaTime * speed);
			yield return null;
		}


				while (cam.lookPoint != points[1].position) {
						cam.lookPoint = Vector3.MoveTowards (cam.lookPoint, points [1].position, Time.deltaTime * speed);
						yield return null;
				}
	}
}
