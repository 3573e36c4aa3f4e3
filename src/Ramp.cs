/*
 * Makes a ramp solid for the object named "Hero" only while he stands on it and is above it. While
 * ready, Update casts a ray straight down from him. The collider is enabled only when the hero's y
 * exceeds the ramp's y plus offset; for example, ramp 2 with offset 1 needs the hero above 3. The
 * ramp then registers as hero.ramp. The collider is solid only when that ray's first hit is this
 * ramp. GetDown disables it for 0.5 s until SetReady.
 */
using UnityEngine;

public class Ramp : MonoBehaviour {

    public bool collidble;
    private GameObject hero;
    public float offset;
    public bool ready;

	// Use this for initialization
	void Start () {
        hero = GameObject.Find("Hero");
        ready = true;
	}
	
	// Update is called once per frame
	void Update () 
    {


        if (ready && hero)
        {
            LayerMask Mask = hero.GetComponent<Hero>().groundedMask;

            RaycastHit2D hit =
                Physics2D.Raycast(new Vector2(hero.transform.position.x,
                    hero.transform.position.y), -Vector2.up, Mathf.Infinity, Mask);

            // With no hit the transform is null and the ramp becomes a trigger.
            if (hit.transform == transform)
            {
                collidble = true;
            }
            else
            {
                collidble = false;
            }

            if (transform.position.y + offset < hero.transform.position.y)
            {
                collider2D.enabled = true;
                hero.GetComponent<Hero>().ramp = this;
            }
            else
            {
                collider2D.enabled = false;
            }


            collider2D.isTrigger = !collidble;

        }
	}

    public void GetDown()
    {
        collider2D.enabled = false;
        ready = false;
        hero.GetComponent<Hero>().ramp = null;
        Invoke("SetReady", 0.5f);
    }

    void SetReady()
    {
        collider2D.enabled = true;
        collider2D.isTrigger = true;
        ready = true;
    }
}
