using UnityEngine;

/// <summary>
/// Stuns the enemy it is parented to for time seconds, pausing its animation.
/// </summary>
public class DeBuff_Frozen : Buff 
{
    // Use this for initialization
    void Start () 
    {
        timer = time;
        if (transform.parent.GetComponent<Enemy>())
        {
            Enemy enem = transform.parent.GetComponent<Enemy>();

            enem.AddBuff(this);
            // Velocity is zeroed once at start so the enemy does not slide while stunned.
            enem.rigidbody2D.velocity = Vector2.zero;
        }
	}

	// Update is called once per frame
	void Update () 
    {
        if (transform.parent.GetComponent<Hero>())
        {
           
        }
        else if (transform.parent.GetComponent<Enemy>())
        { 
            Enemy e = transform.parent.GetComponent<Enemy>();

            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                e.RemoveBuff(this);
                // Expiry returns the enemy to Fighting whatever its state was before.
                e.state = Enemy.State.Fighting;
                if (e.GetComponent<Animator>())
                {
                    e.GetComponent<Animator>().speed = 1;
                }
                Destroy(gameObject);
                return;
            }
            else
            { 
                // Stun and zero animation speed are reapplied every frame while active.
                e.state = Enemy.State.Stunned;
                if (e.GetComponent<Animator>())
                {
                    e.GetComponent<Animator>().speed = 0;
                }
            }

        }
	}
}
