/*
 * Passes world damage received by this part on to the Boss_5 instance's TakeDamage.
 */
using UnityEngine;

public class Boss_5_Skate : MonoBehaviour
{
		public void TakeDamageWorld (int dam)
		{
				Boss_5.instance.TakeDamage (dam);
		}
}
