/*
 * A slowing debuff for the hero. For time seconds it caps the hero's speedMod at 1 - strength and
 * sets the animator speed to 1 - strength/2. It then resets both to 1 and removes itself.
 */
using UnityEngine;

public class DeBuff_Freezing : Buff 
{
    public float strength;

	// Use this for initialization
	void Start () 
    {
	    timer = time;

        if (transform.parent.GetComponent<Hero>())
        {
            Hero.instance.AddBuff(this);

        }
	}

	// Update is called once per frame
	void Update () 
    {
	    if (transform.parent.GetComponent<Hero>())
        {          
            timer -= Time.deltaTime;  
          
            if(timer <= 0)
            {
                Hero.instance.RemoveBuff(this);
                Hero.instance.speedMod = 1;
                Hero.instance.GetComponent<Animator>().speed = 1;
                Destroy(gameObject);
                return;
            }

            // This only lowers speedMod, so a stronger slow already in place is kept. With
            // strength 0.4, speedMod is capped at 0.6.
            if (Hero.instance.speedMod > 1 - strength)
            {
                Hero.instance.speedMod = 1 - strength;
            }
            
            Hero.instance.GetComponent<Animator>().speed = 1 - (strength / 2);
            
        }
        else if (transform.parent.GetComponent<Enemy>())
        {

        }
	}
}
