/*
 * Relays world damage, sent by name with SendMessage, from the head to the boss singleton.
 */
using UnityEngine;

public class Boss_4_5_N_Head : MonoBehaviour 
{

	void Start () 
    {
	
	}
	

    void TakeDamageWorld(int count)
    {
        Boss_4_5_N.instance.TakeDamageWorld(count);
    }
}
