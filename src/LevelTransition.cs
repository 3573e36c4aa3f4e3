/*
 * Loads the level named in nextLevelName when the hero's collider enters this trigger.
 */
using UnityEngine;

public class LevelTransition : MonoBehaviour
{
	public string nextLevelName;

	public LevelTransition()
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.transform == Hero.instance.transform)
		{
			Game.instance.LoadLevel(nextLevelName);
		}
	}
}
