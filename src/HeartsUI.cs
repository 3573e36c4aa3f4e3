/*
 * Sums the health of registered hearts into the boss bar. Each heart adds its starting health to
 * the total when it registers. After damage, the current value is recomputed from the hearts'
 * present health rather than by subtracting the damage argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartsUI : MonoBehaviour 
{
	public int totalHealth;

	public int currentHealth;

	public List<Heart_2_5> hearts=new List<Heart_2_5>();

	public static HeartsUI instance;
	
	void Awake()
	{
		// Set in Awake, so hearts reading the instance from Update can find it.
		instance=this;
		Debug.Log(gameObject.name);
	}

	void Start () 
	{
		BossUI.instance.EnableGUI();
	}

	public void AddHeartHealth(Heart_2_5 heart)
	{
		totalHealth+=heart.startHealth;
		currentHealth=totalHealth;
		hearts.Add(heart);
		BossUI.instance.SetHPBar(currentHealth, totalHealth);
	}

	public void UpdateHP(int damage)
	{
		currentHealth=0;
		for(int i=0;i<hearts.Count;i++)
		{
			currentHealth+=hearts[i].health;
		}
		BossUI.instance.SetHPBar(currentHealth, totalHealth);
	}
}
