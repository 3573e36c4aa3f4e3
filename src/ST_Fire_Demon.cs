/*
 * A summoned trick that rises to a point above the hero, rings itself with fireballs, waits,
 * launches them and shows the demon. Update runs its stage checks in one pass, so a stage set
 * inside one block is handled by the later blocks in the same frame. Because of this, stage 2
 * moves to stage 3 and calls End at once. The hero's movement stays blocked from the first frame
 * until End.
 */
using UnityEngine;
using System.Collections.Generic;

public class ST_Fire_Demon : Special_Trick
{
	public int stage;
	
	
    public float height;
    public GameObject fireBallPrefab;
    public int fireBallCount;
    private Vector3 targetPos;
    public List<GameObject> fireBallList = new List<GameObject>();
    public float timer;
    public float radius;
    public GameObject poofEffect;
    public GameObject demon;
    void Start()
    {
        hero = Hero.instance;
        targetPos = hero.transform.position + Vector3.up * height;
    }
    void Update()
    {

        if (stage == 0)
        {
            hero.blockMovement = true;
            // Once within 0.1 units, SpawnFireballs moves the stage on to 1; without a prefab the
            // object keeps holding here.
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * 10f);
            if(Vector3.Distance(transform.position,targetPos) < 0.1f)
            {
                timer = 2f;
                if (fireBallPrefab)
                {
                    SpawnFireballs();
                }
            }
        }

        if (stage == 1)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                stage = 2;
            }
        }

        if(stage == 2)
        {

            foreach(GameObject fb in fireBallList)
            {
                fb.GetComponent<FireBall>().Launch();
            }
            demon.SetActive(true);
            timer = 1f;
            stage = 3;
        }

        if(stage == 3)
        {
            End();
        }

    }
    void End()
    {
        hero.blockMovement = false;
        Destroy(gameObject);
    }
    void SpawnFireballs()
    {
		// all is 360 / 57.295, about 6.283, and it is split evenly between the balls; with
		// fireBallCount 4, step is about 1.571 and the orbit values are 0, 1.571, 3.142 and 4.712.
		float degrees = 57.295f;
		float all = 360 / degrees;
		float step = all/fireBallCount;
      
        fireBallList.Clear();
        
        for (int i = 0; i < fireBallCount; i++)
        {
            GameObject newBall = Instantiate(fireBallPrefab, transform.position, transform.rotation) as GameObject;
			FireBall fireBall = newBall.GetComponent<FireBall>();
			
			fireBall.orbitValue = step * i;
			fireBall.distance = 3f;
			fireBall.speed = 3f;
			fireBall.origin = transform.position;
			fireBall.Orbit();
			
			// dir is the ball's offset from the demon after Orbit has run.
			fireBall.dir = newBall.transform.position - transform.position;
			
			fireBall.hero = this.hero;
			
			fireBallList.Add(newBall);
			
        }
        
        stage = 1;
    }

}
