/*
 * Relays world damage, delivered by name through SendMessage, to the dragon boss.
 */
using UnityEngine;

public class Dragon_Head : MonoBehaviour 
{

    public DragonBoss boss;


    void TakeDamageWorld(int dam)
    {
       boss.TakeDamage(dam);
    }


}
