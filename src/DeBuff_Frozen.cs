/*
 * Freezes an enemy. On start it registers with the enemy and zeroes its velocity. Each frame it
 * keeps the enemy Stunned with its animator paused until time runs out. It then restores the
 * Fighting state and animator speed 1 and removes itself. Under the hero it does nothing.
 */
using UnityEngine;

public class DeBuff_Frozen : Buff 
{
    // Use this for initialization
    void Start () 
    {
        timer = time;
        if (transform.parent.GetComponent<Enemy>())
        {
            Enemy enemy = transform.parent.GetComponent<Enemy>();

            enemy.AddBuff(this);
            enemy.rigidbody2D.velocity = Vector2.zero;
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
            Enemy enemy = transform.parent.GetComponent<Enemy>();

            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                enemy.RemoveBuff(this);
                enemy.state = Enemy.State.Fighting;
                if (enemy.GetComponent<Animator>())
                {
                    enemy.GetComponent<Animator>().speed = 1;
                }
                Destroy(gameObject);
                return;
            }
            else
            { 
                // Stunned is set again every frame, so any other state change in the meantime is
                // overwritten.
                enemy.state = Enemy.State.Stunned;
                if (enemy.GetComponent<Animator>())
                {
                    enemy.GetComponent<Animator>().speed = 0;
                }
            }

        }
	}
}
