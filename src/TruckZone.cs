/*
 * On the first collider to enter, either sends the truck back or returns it to point; used blocks
 * every later entry.
 */
using UnityEngine;

public class TruckZone : MonoBehaviour {
	
	
	public bool hide;
	
	public Transform point;
	
	bool used;
	
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(!used)
		{
			if(hide)
			{
				LevelControl_2_1_New.instance.TruckBack();
			}
			else
			{
				if(point)
					LevelControl_2_1_New.instance.TruckReturn(point.position);
			}
			
			used = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		
	}
}
