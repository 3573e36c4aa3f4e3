/*
 * Keeps target active only while the hero is inside the trigger.
 */
using UnityEngine;

public class TriggerStayActivate : MonoBehaviour
{
    public GameObject target;

    public TriggerStayActivate()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Hero.instance.transform == other.transform)
        {
            if (target)
            {
                target.SetActive(true);
            }

            // DoBehaviour goes to this object, not to target, and is sent even when no target is
            // set.
            transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (Hero.instance.transform == other.transform)
        {
            if (target)
            {
                target.SetActive(false);
            }
        }
    }
}
