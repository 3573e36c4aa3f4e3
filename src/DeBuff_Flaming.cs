/*
 * A damage-over-time debuff for the hero. After registering with the hero, it deals damage every
 * time seconds, ticks times in all, then removes itself. Under an enemy it does nothing.
 */
using UnityEngine;

public class DeBuff_Flaming : Buff 
{
    public int damage;
    public int ticks;
    int tick;

	// Use this for initialization
    void Start () 
    {
        timer = time;
        tick = ticks;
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
            // With ticks 3 and time 1, damage lands at about 1, 2 and 3 seconds, and the next
            // frame removes the debuff.
            if (tick <= 0)
            {
                Hero.instance.RemoveBuff(this);
                Destroy(gameObject);
                return;
            }
            else
                timer -= Time.deltaTime;

            if (timer <= 0)
            {
                Hero.instance.TakeDamage(damage);
                tick--;
                timer = time;

               
            }
            
        }
        else if (transform.parent.GetComponent<Enemy>())
        {

        }
        
	}
}
