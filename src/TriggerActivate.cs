/*
 * Activates target when the hero enters the trigger and sends it DoBehaviour. With once set, only
 * the first entry counts. With deactivateOut set, leaving the trigger deactivates target again.
 */
using UnityEngine;

public class TriggerActivate : MonoBehaviour
{
    public GameObject target;
    public bool once;
    public bool deactivateOut;
    private bool used;

    public TriggerActivate()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!target)
        {
            return;
        }

        if (used && once)
        {
            return;
        }

        if (Hero.instance.transform == other.transform)
        {
            // used is set on every hero entry, but it blocks later entries only when once is true.
            used = true;
            target.SetActive(true);
            target.transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!target)
        {
            return;
        }

        if (Hero.instance.transform == other.transform && deactivateOut)
        {
            target.SetActive(false);
        }
    }
}
