/*
 * A pickup that, when the hero touches its trigger, spawns effect, grants a random number of souls
 * and removes itself.
 */
using UnityEngine;

public class SoulsPoint : MonoBehaviour
{
   
    public GameObject effect;
    public Vector2 scores;
	void Start () 
    {
	}
	
	
	void OnTriggerEnter2D(Collider2D col)
    {
        if(col.GetComponent<Hero>())
        {
            GameObject newEffect = Instantiate(effect,transform.position,transform.rotation) as GameObject;
            // Integer Random.Range excludes the maximum, so scores (5, 10) gives 5 to 9.
            ScoreManager.AddSouls(Random.Range((int)scores.x,(int)scores.y));
            Destroy(gameObject);
        }
    }
}
