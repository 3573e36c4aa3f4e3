/*
 * Launches the hero on trigger entry; velocity is zeroed first, so the impulse along the
 * platform's up gives the same launch however the hero arrived.
 */
using UnityEngine;

public class JumpPlatform : MonoBehaviour {
    public float power;
	// Use this for initialization
	void Start () {
	    
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log(col.name);
        if (col.GetComponent<Hero>())
        {
            col.rigidbody2D.velocity = Vector2.zero;
            col.rigidbody2D.AddForce(transform.up * power, ForceMode2D.Impulse);
        }
    }
}
