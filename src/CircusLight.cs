/*
 * Cycles the SpriteRenderer through spriteChain every rate seconds and wraps to the first sprite.
 * Offset delays only the first change, so rate 0.5 with offset 0.2 switches at 0.7s and then every
 * 0.5s.
 */
using UnityEngine;

public class CircusLight : MonoBehaviour 
{
	public Sprite[] spriteChain;
	
	int currentSprite;
	
	public float rate;
	
	public float offset;
	
	float timer;

	// Использовать для инициализации
	void Start () 
	{
		timer = rate + offset;
	}

	// Обновлять каждый кадр
	void Update () 
	{
		timer -= Time.deltaTime;
		
		if(timer <= 0)
		{
			timer = rate;
			NextSprite();
		}
	}
	
	void NextSprite()
	{
		currentSprite++;
		
		if(currentSprite >= spriteChain.Length)
			currentSprite = 0;
		
		GetComponent<SpriteRenderer>().sprite = spriteChain[currentSprite];
	}

}
