/*
 * A pickup that, when the hero touches it, spawns the optional effect, reports count, id and
 * instanceID to Game.UpMonet and destroys itself.
 */
using UnityEngine;

public class UpMonet : MonoBehaviour
{
    public GameObject pickUpEffect;
    public int count = 1;
    public int id;
    public int instanceID;

    public UpMonet()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    private void PickUp()
    {
        if (pickUpEffect)
        {
            Object.Instantiate(pickUpEffect, transform.position, Quaternion.identity);
        }

        Game.instance.UpMonet(count, id, instanceID);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.transform == Hero.instance.transform)
        {
            // Touches are ignored while an attached DropAnim reports that it is active. Since this
            // runs only on entry, the hero must enter again after the animation ends to collect
            // it.
            if (GetComponent<DropAnim>() && GetComponent<DropAnim>().IsActive())
            {
                return;
            }

            PickUp();
        }
    }
}
