/*
 * Drives one hand of a boss by setting its animator states and firing either single shots or timed
 * zigzag bursts. StartPhase2 starts a coroutine that fires burstCount bursts of shootPerBurst
 * projectiles. It flips the zigzag sign between bursts and then reports back to the boss singleton
 * through StopPhase2. StartShoot and StopShoot move the animator between states 2 and 1. Shoot
 * fires only while that state is 2.
 */
using UnityEngine;
using System.Collections;

public class Boss_4_5_N_Hand : MonoBehaviour 
{
    public int state = 0;
    public Transform shootPoint;
    public GameObject shootPrefab;
    public float rate;
    float timer;
    Animator anim;
    public bool bCanShoot;
    public bool left;
    public Phase2 phase2;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {

    }

    public void StartPhase2(int stage)
    {
        StartCoroutine(EPhase2(stage));
    }

    IEnumerator EPhase2(int stage)
    {
        yield return new WaitForSeconds(1);
        // Sign applied to the zigzag offset. It starts positive and flips after each burst, so
        // with burstCount 3 the bursts go +, -, +.
        int dir = 1;
        for(int i = 0; i < phase2.burstCount; i++)
        {
            for(int j = 0; j < phase2.shootPerBurst; j++)
            {
                ShootPhase2(stage, dir);
                yield return new WaitForSeconds(phase2.shootRate);
            }
            dir = -dir;
            yield return new WaitForSeconds(phase2.burstRate);
        }
        // Runs after the last burst's burstRate wait and hands control back to the boss.
        StopPhase2();

    }

    public void StopPhase2()
    {
        Boss_4_5_N.instance.OnStopPhase2();
    }

    public void ShootPhase2(int stage, int dir)
    {
        GameObject obj;
        // Left hands aim along +x and right hands along -x. The projectile then travels along its
        // own forward axis.
        if(left)
        {
            obj = Instantiate(phase2.projectile, shootPoint.position, Quaternion.LookRotation(Vector3.right)) as GameObject;
        }
        else
        {
            obj = Instantiate(phase2.projectile, shootPoint.position, Quaternion.LookRotation(-Vector3.right)) as GameObject;
        }

        Boss_4_5_Proj proj = obj.GetComponent<Boss_4_5_Proj>();
        // Stage 0 uses settings1, and any other stage value uses settings2.
        if (stage == 0)
        {
            proj.zigzagSpeed = phase2.settings1.speed;
            proj.zigzagOffset = phase2.settings1.offset * dir;
        }
        else
        {
            proj.zigzagSpeed = phase2.settings2.speed;
            proj.zigzagOffset = phase2.settings2.offset * dir;
        }

    }
    public void Shoot()
    {
        // Ignores the call unless the animator's state parameter is 2, the value StartShoot sets.
        if (anim.GetInteger("state") != 2)
            return;
        GameObject fire = Instantiate(shootPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
        // Detaching lets the child objects outlive the two-second destroy of the spawned object.
        fire.transform.DetachChildren();
        Destroy(fire, 2f);
    }


    public void StartShoot()
    {
        bCanShoot = false;
        state = 2;
        anim.SetInteger("state", 2);
    }


    public void StopShoot()
    {
        bCanShoot = true;
        // Resets the timer to the full rate, then tells the boss that firing has ended.
        timer = rate ;
        state = 1;
        // Steps down to 1 only if the state is still 2, so a Down, Off or On issued in the
        // meantime is not overwritten.
        if(anim.GetInteger("state") == 2)
            anim.SetInteger("state", 1);

        Boss_4_5_N.instance.FireEnded();
    }

    public void Down()
    {
        anim.SetInteger("state", 0);
    }

    public void Up()
    {
        anim.SetInteger("state", 1);
    }

    public void Off()
    {
        anim.SetInteger("state", 3);
    }

    public void On()
    {
        anim.SetInteger("state", 0);
    }

    [System.Serializable]
    public class Phase2
    {
        public int shootPerBurst;
        public float shootRate;
        public int burstCount;
        public float burstRate;
        public GameObject projectile;
        public Settings settings1, settings2;
    
        [System.Serializable]
        public class Settings
        {
            public float speed;
            public float offset;
        }
    }

}
