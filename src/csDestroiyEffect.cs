/*
 * Removes its object after DestroyTime seconds, or at once when X, Z or C is pressed.
 */
using UnityEngine;


public class csDestroiyEffect : MonoBehaviour
{
    public float DestroyTime;
    

    void Start()
    {
        
        // Zero or negative DestroyTime disables the timed removal.
        if ( DestroyTime > 0.0f )
        {
            Destroy(this.gameObject, DestroyTime);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.C) )
        {
            Destroy(this.gameObject);
        }
    }
}
