/*
 * Base for combo actions; SetAnim waits for the frame's end before forcing the hero's animation.
 */
using UnityEngine;
using System.Collections;

public class ComboObj : MonoBehaviour {
	protected bool active;
	public virtual void Do()
	{

	}
	public virtual IEnumerator SetAnim(int state)
	{
		yield return new WaitForEndOfFrame();
		Hero.instance.ForceChangeAnim(state);
	}
}
