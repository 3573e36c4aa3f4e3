/*
 * Keeps debris parts hidden until DoEffect shows them and flings them away from the hero, then
 * spawns an optional particle effect that is removed after 5 s.
 */
using UnityEngine;

public class DestuctibleObjectEffect : MonoBehaviour {
	public GameObject[] parts;
	public GameObject particle;
	public float expRadius;
	public bool fullDestruct = false;
	// Use this for initialization
	void Start () {
		if(parts.Length > 0)
		{
			foreach(GameObject obj in parts)
			{
				obj.SetActive(false);
			}
		}
	}
	
	public void DoEffect(Vector2 force)
	{
		GameObject hero = GameObject.Find("Hero");
		if(parts.Length > 0)
		{
			foreach(GameObject obj in parts)
			{
				obj.SetActive(true);
				// Without fullDestruct, only parts within expRadius of the hero fly off at 50
				// units/s and vanish after 5 s; the others turn kinematic and stay put.
				if(!fullDestruct)
				{
					if(Vector3.Distance(hero.transform.position,obj.transform.position) < expRadius)
					{
						Vector3 dir = obj.transform.position - hero.transform.position; 
						obj.rigidbody2D.velocity = dir.normalized * 50f;
						
						Destroy(obj, 5.0f);
					}
					else
					{
						obj.rigidbody2D.isKinematic = true;
					}
				}
				else
				{
					Vector3 dir = obj.transform.position - hero.transform.position; 
					obj.rigidbody2D.velocity = dir.normalized * 50f;
					
					Destroy(obj, 5.0f);
				}
			}
		}
		if(particle)
		{
			GameObject inst = Instantiate(particle, transform.position, transform.rotation) as GameObject;
			Destroy(inst, 5.0f);
		}
	}
}
