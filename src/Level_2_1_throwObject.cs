/*
 * After wait seconds, predicts the object's arc and places warning where the arc falls 4 units
 * below the start, then flies the object along that arc with Obstacle disabled until it lands.
 */
using UnityEngine; 
using System.Collections;

/// <summary>
/// Бросает объект
/// </summary>
public class Level_2_1_throwObject : MonoBehaviour 
{

	public Vector2 speed;

	private Vector3 startPos;
	
	public bool Do;
	
	public float wait;
	
	public GameObject warning;



	// Use this for initialization
	void Start () 
	{
		
		startPos = transform.position;
		
		StartCoroutine("Throw");
		
		GetComponent<Obstacle>().enabled = false;
		
	}
	
	IEnumerator Throw()
	{
		yield return new WaitForSeconds(wait);
		
		Vector3 pos = transform.position;
		
		float g = 0;
		for(int i = 0; i < 200; i++)
		{

	
			// Each step adds speed scaled by deltaTime while g grows by 1 per step, so speed.y 10
			// rises for ten steps and then falls; the arc runs at most 200 steps.
			pos += (Vector3.right * speed.x + Vector3.up * (speed.y - g)) * Time.deltaTime;
	
			g++;
			
			
			if(pos.y <= startPos.y - 4)
			{
				Instantiate(warning, pos, Quaternion.identity);
				break;
			}
			
		}
		
		g = 0;
		
		transform.parent = null;
		
		for(int i = 0; i < 200; i++)
		{

	
			transform.position += (Vector3.right * speed.x + Vector3.up * (speed.y - g)) * Time.deltaTime;
	
			g++;
			
			
			yield return new WaitForSeconds(0.01f);
			
			if(transform.position.y <= startPos.y - 4)
			{
				GetComponent<Obstacle>().enabled = true;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
}
