/*
 * Measures the peak of the current airborne phase: on leaving the ground it records this object's
 * position, then keeps the largest rise above it in height and shows it in the optional text.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpHeightCounter : MonoBehaviour {

    public float height;
    private Vector3 jumpPos;
    private bool jumped;
    public Text text;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (Hero.instance.grounded)
        {
            // Landing only clears the flag; height keeps the last peak until the next takeoff
            // resets it.
            if (jumped) jumped = false;
        }
        else
        {
            if (!jumped)
            {
                jumpPos = transform.position;
                jumped = true;
                height = 0;
            }
        }

        if (jumped)
        {
            float _dist = transform.position.y - jumpPos.y;

            if (_dist > height)
            {
                height = _dist;
                if (text) text.text = "JUMP HEIGHT: " + height;
            }
        }
	}
}
