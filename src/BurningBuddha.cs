/*
 * A special trick that, every frame, gives each enemy within radius a burning debuff, unless one
 * is already in its buff list. The debuff prefab is spawned as a child of the enemy and registered
 * with AddBuff. The static instance lets the debuffs find this object and destroy themselves once
 * it is gone.
 */
using UnityEngine;

public class BurningBuddha : Special_Trick 
{
    public float time;
    float timer;
    public float radius;
    public GameObject fireEffect;
    public LayerMask mask;
    public Buff debuff;

    public static BurningBuddha instance;
	// Use this for initialization
	void Start () 
    {
        hero = Hero.instance;
        instance = this;
	}

	// Update is called once per frame
	void Update () 
    {
        HitEnemies();
	}

    void HitEnemies()
    {
        Collider2D[] nearby = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D other in nearby)
        {

            if (other.GetComponent<Enemy>())
            {
                // alreadyBurning records whether the enemy already burns, so debuffs never stack.
                bool alreadyBurning = false;

                Enemy enem = other.GetComponent<Enemy>();

                foreach (Buff buff in enem.buffs)
                {
                    if (!buff) continue;
                    else if (buff.GetComponent<Burning_Buddha_Debuff>())
                    {
                        alreadyBurning = true;
                    }
                }

                if (alreadyBurning == false)
                {
                    // Parenting matters here, because the debuff reads its target from
                    // transform.parent in its own Start.
                    GameObject deb = Instantiate(debuff.gameObject, other.transform.position, Quaternion.identity) as GameObject;
                    deb.transform.parent = other.transform;
                    other.GetComponent<Enemy>().AddBuff(deb.GetComponent<Burning_Buddha_Debuff>());
                }
            }


        }
    }
}
