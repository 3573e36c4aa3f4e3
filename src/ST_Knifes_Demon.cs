/*
 * Lets the player pick enemies in slow motion and then kills them one by one with a teleporting
 * demon. Stage 0 hides the demon, slows time to a tenth, and adds clicked enemies to
 * selectedEnemies until maxEnemies are picked or every visible enemy is. Stage 1 moves the demon
 * beside the current enemy and plays its animation. Kill, which is public, deals the blow and
 * advances curEnemy, and stage 2 restores normal time and removes the demon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ST_Knifes_Demon : Special_Trick
{
	public int stage;
	
	public List<Enemy> selectedEnemies = new List<Enemy>();
	
	public int maxEnemies = 2;
	public int curEnemy;
	public bool killing;
	
	public GameObject poof1;
	public GameObject poof2;

	
	void Start () 
    {
	
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
		if(stage == 0)
		{
			GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
            Enemy[] allEnemies = FindObjectsOfType<Enemy>();

			// Visible enemies are recounted each frame, so the selection also ends if the
			// on-screen count drops to the number already picked.
			int onScreen = 0;
            
            foreach(Enemy en in allEnemies)
            {
                if(en.renderer.isVisible)
                {
                    onScreen++;
                }
            }
            
			// Time stays at 0.1 through stage 1 and is only put back to 1 in stage 2.
			Time.timeScale = 0.1f;
			
			if(Input.GetMouseButtonDown(0))
			{
				// A zero direction and distance make the raycast a point test at the clicked world
				// position.
				RaycastHit2D enHit = Physics2D.Raycast(new Vector2(
                                                                Camera.main.ScreenToWorldPoint(Input.mousePosition).x,
                                                                Camera.main.ScreenToWorldPoint(Input.mousePosition).y), 
		
                                                                Vector2.zero, 0f); 
				
				if(enHit.transform && enHit.transform.GetComponent<Enemy>())
				{
					if(selectedEnemies.Count != 0)
					{
						bool add = true;
						// Checking the list first keeps each enemy in selectedEnemies only once.
						foreach(Enemy en in selectedEnemies)
						{
							if(en == enHit.transform.GetComponent<Enemy>())
							{
								add = false;
							}
						}
						if(add)
						{
							selectedEnemies.Add(enHit.transform.GetComponent<Enemy>());
							enHit.transform.GetComponent<Enemy>().selected = true;
							
						}
					}
					else
					{
						selectedEnemies.Add(enHit.transform.GetComponent<Enemy>());
						enHit.transform.GetComponent<Enemy>().selected = true;
					}
				}
			}
    
			// With no enemies on screen and none selected, the counts match and the demon goes
			// straight to stage 2.
			if(maxEnemies == selectedEnemies.Count || selectedEnemies.Count == onScreen)
			{
				stage = selectedEnemies.Count > 0 ? 1 : 2;
			}
		}
		
		// killing stops this block from repeating while the animation for the current enemy plays;
		// Kill clears it for the next one.
		if(stage == 1 && killing == false)
		{
			
			GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
			transform.parent = null;
			
			GameObject newPoof;
			
			
			
			newPoof = Instantiate(poof1, transform.position, transform.rotation) as GameObject; 
			Destroy(newPoof, 2f);
			
			// The demon lands one unit, scaled by the enemy's x scale, to one side: with enemy
			// scale x 1 it stands one unit to the left, and with -1 one unit to the right.
			Vector3 newPos = selectedEnemies[curEnemy].transform.position - (Vector3.right * selectedEnemies[curEnemy].transform.localScale.x);
			
			Vector3 newScale = transform.localScale;
			
			if(selectedEnemies[curEnemy].transform.localScale.x < 0)
			{
				// Only the sign is copied, so the demon's x scale becomes exactly 1 or -1 and it
				// faces the same way as the enemy.
				newScale.x = -1;
			}
			else
			{
				newScale.x = 1;
			}
			
			transform.localScale = newScale;
			transform.position = newPos;
			// Parenting keeps the demon with the enemy while the enemy moves; Kill unparents it
			// again.
			transform.parent = selectedEnemies[curEnemy].transform;
			
			newPoof = Instantiate(poof2, transform.position, transform.rotation) as GameObject; 
			Destroy(newPoof, 2f);
			
			killing = true;
			GetComponent<Animator>().Play("DemonAnim");
		}
		if(stage == 2)
		{
			Time.timeScale = 1f;
			Destroy(gameObject);
		}
		
		
		
	}
	/// <summary>
	/// Expects curEnemy to index selectedEnemies. With two selected enemies, the second call raises
	/// curEnemy to 2, which reaches the count, and stage 2 ends the trick. Enemies flagged
	/// no_damage_from_demon take no damage but still count.
	/// </summary>
	public void Kill()
	{
		
		if(selectedEnemies[curEnemy].transform.GetComponent<Enemy>().no_damage_from_demon == false)
		{
			selectedEnemies[curEnemy].transform.GetComponent<Enemy>().demonAttackEnabled = true;
			selectedEnemies[curEnemy].TakeDamage(1000,gameObject,false);
		}
		
		transform.parent = null;
		curEnemy ++;
		killing = false;
		GetComponent<Animator>().Play("DemonAnim");
		if(curEnemy >= selectedEnemies.Count)
		{
			stage = 2;
		}
	}
}
