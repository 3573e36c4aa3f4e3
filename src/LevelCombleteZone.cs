/*
 * Calls Game.instance.Win on the first hero entry only; the flag blocks repeat wins.
 */
using UnityEngine;

public class LevelCombleteZone : MonoBehaviour
{
    public bool lvlComplete;

	// Use this for initialization
	private void Start()
	{
	
	}
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		if(col.GetComponent<Hero>())
		{
		    if (!lvlComplete) Game.instance.Win();
			lvlComplete = true;
		}
	}
}
