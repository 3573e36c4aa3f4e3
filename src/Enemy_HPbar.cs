/*
 * Once the enemy has spotted the hero, shows the boss health bar, scaling current health against
 * the health read at Start, and hides the bar when destroyed.
 */
using UnityEngine;

public class Enemy_HPbar : MonoBehaviour {

	public Enemy enemy;
	int enemyStartHP;
	// Use this for initialization
	void Start () 
	{
		if ( !enemy )
		{
			enemy = GetComponent< Enemy >( );
		}
		
		if ( !enemy )
		{
			// Disabling stops Update from running when no Enemy is found.
			enabled = false;
		}
		else
		{
			enemyStartHP = enemy.health;
		}
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( enemy.heroSpotted )
		{
			BossUI.instance.EnableGUI( );
			BossUI.instance.SetHPBar( enemy.health, enemyStartHP );
		}
	}
	
	void OnDestroy()
	{
		BossUI.instance.DisableGUI( );

	}
}
