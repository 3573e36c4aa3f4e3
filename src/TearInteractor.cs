/*
 * Tracks whether this object is inside a Tear, registering it with that tear on entry and removing
 * it on exit, optionally disabling its 2D collider meanwhile. Entry needs either flag; exit needs
 * canExitTear and being inside.
 */
using UnityEngine;

public class TearInteractor : MonoBehaviour
{
    public bool canEnterTear;
    public bool canExitTear;
    public bool inTear;
    public bool disableCollider;
    public Tear curTear;

    void ExitTear(Tear tear)
    {
        if (canExitTear && inTear)
        {
            if (disableCollider)
            {
                // Restores the collider that EnterTear disabled.
                collider2D.enabled = true;
            }
            tear.DeleteObject(gameObject);
            inTear = false;
            curTear = null;
        }
    }

    void EnterTear(Tear tear)
    {
        if (canEnterTear || canExitTear)
        {
            if (!inTear)
            {
                if (disableCollider)
                {
                    collider2D.enabled = false;
                }
                tear.AddObject(gameObject);
                inTear = true;
                curTear = tear;
            }
        }
    }
}
