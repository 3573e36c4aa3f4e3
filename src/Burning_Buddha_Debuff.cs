/*
 * A burning debuff attached under an enemy. On start it divides the enemy's speed and animator
 * speed by freezing. It deals damage every tickRate seconds and restores the speed when destroyed.
 * It turns its burning effect to face away from the BurningBuddha instance, and it destroys itself
 * once that instance no longer exists.
 */
using UnityEngine;

public class Burning_Buddha_Debuff : Buff 
{
    public float tickRate;
    public int damage;
    public Transform burningEffect;
    public float freezing = 2;
    float startSpeed;

    // Use this for initialization
    void Start () 
    {
        timer = tickRate;
        unit = transform.parent.gameObject;

        startSpeed = unit.GetComponent<Enemy>().speed;
        
        Freeze();
        

	}

    void Freeze()
    {
        // With freezing 2, an enemy of speed 6 moves at 3 until the debuff is destroyed.
        unit.GetComponent<Enemy>().speed /= freezing;
        unit.GetComponent<Enemy>().animator.speed /= freezing;
    }

    void Restore()
    {
        unit.GetComponent<Enemy>().speed = startSpeed;
        unit.GetComponent<Enemy>().animator.speed = 1;
    }

    void OnDestroy()
    {
        Restore();
    }

	// Update is called once per frame
	void Update () 
    {
        timer -= Time.deltaTime;

        if(timer <= 0)
        {
            if(unit.GetComponent<Enemy>())
            {
                unit.GetComponent<Enemy>().TakeDamage(damage, Hero.instance.gameObject, false);
            }

            timer = tickRate;
        }

        if (!burningEffect) return;
        
        if (!BurningBuddha.instance)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 dir = transform.position - BurningBuddha.instance.transform.position;
        burningEffect.rotation = Quaternion.LookRotation(dir);

	}
}
