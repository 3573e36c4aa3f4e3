using UnityEngine;

public class AttachToPlayer : MonoBehaviour 
{
	private Vector3 startPos;

	public Vector3 offset;

	// Use this for initialization
	void Start () 
	{
		// Only z is kept from the start position, and x and y follow the hero plus the offset.
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While there is no hero, the object stays where it last was.
		if(Hero.instance)
			transform.position = new Vector3(Hero.instance.transform.position.x, Hero.instance.transform.position.y, startPos.z) + offset;
	}
}
