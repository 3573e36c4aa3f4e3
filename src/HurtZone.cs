/*
 * Damages the hero once per enable: the first stay contact deals damage, then canHit stays false
 * until OnEnable runs again.
 */
using UnityEngine;

public class HurtZone : MonoBehaviour
{
    private bool canHit;
    public int damage;
    private void OnEnable()
    {
        canHit = true;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.transform == Hero.instance.transform)
        {
            if (canHit)
            {
                canHit = false;
                Hero.instance.TakeDamage(damage);
            }
        }
    }
}
