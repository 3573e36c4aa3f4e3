/*
 * Spawns the shake prefab at this object as its child and passes it speed, power, duration and
 * per-axis weights. The two-argument overload gives a one-second shake on both axes. No prefab
 * means no shake.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour{
	public GameObject shakePrefab;
		
	void Start ()
	{
	}

	void LateUpdate ()
	{

	}

	public void ShakeOnce(float speed,float power)
	{
		if(shakePrefab)
		{
			StartCoroutine(EShakeOnce(speed,power,1,new Vector2(1,1)));
		}
	}

	public void ShakeOnce(float speed,float power,float time,Vector2 dir)
	{
		if(shakePrefab)
		{
			StartCoroutine(EShakeOnce(speed,power,time,dir));
		}
	}
	IEnumerator EShakeOnce(float speed,float power,float time,Vector2 dir)
	{
		GameObject eff = Instantiate(shakePrefab,transform.position,Quaternion.identity) as GameObject;
		CameraShakeEffect shake = eff.GetComponent<CameraShakeEffect>();
		shake.power = power;
		shake.speed = speed;
		shake.time = time;
		shake.Dir = dir;
		// Parenting makes the effect follow this object as it moves.
		shake.transform.parent = transform;
		yield return new WaitForEndOfFrame();
	}
}
