/*
 * Cycles a SpriteRenderer through SpriteFrames, moving on one frame every Interval seconds and
 * wrapping at the end.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour {
	
	public List<Sprite> SpriteFrames = new List<Sprite>();
	
	public float Interval = 0.25f; 
	public int Index;
	public float Timer;

	SpriteRenderer spriteRenderer;

	protected virtual void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	protected virtual void Update() {
		Timer -= Time.deltaTime;
		// With Timer at 0 the first Update switches at once; e.g. Index 2 of 3 frames wraps to 0.
		// An empty list clears the sprite.
		if(Timer <= 0.0f ) {
			Timer = Interval;
			if(SpriteFrames.Count>0){
				Index = (Index + 1) % SpriteFrames.Count;
				spriteRenderer.sprite = SpriteFrames[Index];
			}else{
				spriteRenderer.sprite = null;
			}
		}
	}	
}
