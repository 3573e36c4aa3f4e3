/*
 * Runs a dragon boss that alternates between two attacks, starting with the laser sweep. Each
 * attack's coroutine starts the other after waitingBetweenAttacks. Attack 1 attaches eye and mouth
 * effects, holds animator state 1 for two seconds, then clears them. Attack 2 charges at the laser
 * point, then sweeps a laser from startDir to endDir. Damage arrives through TakeDamage, and the
 * transition runs when health is at or below zero. ShootFireBall spawns a fireball from attack1's
 * settings and destroys it after ten seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonBoss : MonoBehaviour 
{
    public Attack1 attack1;
    public Attack2 attack2;

    Animator animator;
    public AudioClip[] sounds;

    public float waitingBetweenAttacks;
    public int health;
    public Transition transition;
	
	void Start () 
    {
        animator = GetComponent<Animator>();
        StartCoroutine(StartAttack2());
	}

	void Update () 
    {
	
	}

    public void TakeDamage(int dam)
    {
        health -= dam;
        if (health <= 0)
        { 
            transition.Do();
        }
    }

    IEnumerator StartAttack1()
    {

        // sounds needs at least six entries, since indexes 4 and 5 are both used.
        audio.PlayOneShot(sounds[4]);
        yield return new WaitForEndOfFrame();
        // effectPoint needs three transforms: the two eyes, then the mouth. The effects are
        // parented to them so they follow those points.
        GameObject eyeEffect1 = Instantiate(attack1.eyeEffects, attack1.effectPoint[0].position, Quaternion.identity) as GameObject;
        eyeEffect1.transform.parent = attack1.effectPoint[0].transform;
        GameObject eyeEffect2 = Instantiate(attack1.eyeEffects, attack1.effectPoint[1].position, Quaternion.identity) as GameObject;
        eyeEffect2.transform.parent = attack1.effectPoint[1].transform;
        GameObject mouthEffect = Instantiate(attack1.mouthEffect, attack1.effectPoint[2].position, Quaternion.identity) as GameObject;
        mouthEffect.transform.parent = attack1.effectPoint[2].transform;
        yield return new WaitForSeconds(3f); 
                
        animator.SetInteger("state", 1); //пуск
        yield return new WaitForSeconds(2f);
        animator.SetInteger("state", 0);
        Destroy(eyeEffect1);
        Destroy(eyeEffect2);
        Destroy(mouthEffect);
        yield return new WaitForSeconds(waitingBetweenAttacks);
        StartCoroutine(StartAttack2());
    }

    IEnumerator StartAttack2()
    {

        animator.SetInteger("state", 2);


        audio.PlayOneShot(sounds[5]);

        GameObject chargeEff = Instantiate(attack2.chargeParticles, attack2.laserPoint.position, attack2.laserPoint.rotation) as GameObject;
        chargeEff.transform.parent = attack2.laserPoint;
        yield return new WaitForSeconds(attack2.chargeTime);
        Destroy(chargeEff);
        yield return new WaitForEndOfFrame();
        GameObject laser = Instantiate(attack2.laser, attack2.laserPoint.transform.position, Quaternion.LookRotation(attack2.startDir)) as GameObject;
        // Loops until the laser faces endDir. It turns at most laserSpeed degrees per second and
        // moves back to the laser point each frame.
        while (Quaternion.LookRotation(laser.transform.forward) != Quaternion.LookRotation(attack2.endDir))
        {
            laser.transform.position = attack2.laserPoint.transform.position;
            laser.transform.rotation = Quaternion.RotateTowards(laser.transform.rotation, Quaternion.LookRotation(attack2.endDir), Time.deltaTime * attack2.laserSpeed);
            yield return new WaitForEndOfFrame();
        }
        Destroy(laser);
        animator.SetInteger("state", 0);
        yield return new WaitForSeconds(waitingBetweenAttacks);
        StartCoroutine(StartAttack1());
    }

    void ShootFireBall()
    { GameObject fireBall = Instantiate(attack1.FireBall, attack1.fireBallPoint.position, Quaternion.LookRotation(attack1.dir)) as GameObject;
        Destroy(fireBall, 10f);
    }

    [System.Serializable]
    public struct Attack1
    { public GameObject FireBall;
      public GameObject eyeEffects;
        public GameObject mouthEffect;
        public Transform[] effectPoint;
        public Transform fireBallPoint;
        public Vector3 dir;
    
    }
    [System.Serializable]
    public struct Attack2
    { public Transform laserPoint;
      public GameObject laser;
      public GameObject chargeParticles;
      public Vector3 startDir;
      public Vector3 endDir;
      /// <summary>
      /// Degrees per second for the sweep. It must be positive for the laser to reach endDir,
      /// unless startDir already equals endDir.
      /// </summary>
      public float laserSpeed;
      public float chargeTime;
    
    }

}
