/*
 * A heart that enables damage at start and otherwise behaves like the base heart.
 */
using UnityEngine;

public class Heart_2_5_1 : Heart_2_5 {

	protected override void Start ()
	{
		base.Start ();
		canBeDamaged = true;
	}

	protected override void Update ()
	{
		base.Update ();
	}
}
