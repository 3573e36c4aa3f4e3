/*
 * Jitters the object around its local position. After a 0.1 second delay it records that position
 * as the centre. Each LateUpdate then moves it toward a random point within radius on the XY
 * plane, and it picks a new point once within 0.05.
 */
using UnityEngine;
using System.Collections;



public class ShakeEffectObject : MonoBehaviour
{
    public float radius;
    public float speed;
    public Vector3 startPos;
	private bool saved = false;
	public Vector3 targetPos;
    public Vector3 test;
    void Start()
    {
		StartCoroutine(Init());
    }
	IEnumerator Init()
	{
	yield return new WaitForSeconds(0.1f);
			startPos = transform.localPosition;
		saved = true;
		NextPoint();
	}
		
    void LateUpdate()
    {
		// saved keeps the object still until Init has recorded the centre.
		if(saved == false)
		{
			return;
		}
        test = transform.position;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * speed);
		if(Vector2.Distance(transform.localPosition,targetPos) < 0.05f)
		{
			NextPoint();
		}
        
    }
	
	void NextPoint()
	{
	targetPos = startPos + Random.insideUnitSphere * radius;
	targetPos.z = startPos.z;
		
	}
}
