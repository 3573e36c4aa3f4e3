/*
 * Blinks a set of sprites. Awake hides them, and on DoBehaviour each tick shows them with its
 * optional effect for duration seconds, then hides them for waitTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SaveZone_ScreenAnimation : MonoBehaviour {

	[System.Serializable]
	public class Tick {
		public float waitTime;
		public float duration;
		public GameObject effect;
	}

	public Tick[] ticks;
	public GameObject[] sprites;
	// Use this for initialization
	void Awake () {
		Hide();
	}

	void DoBehaviour() {
		StartCoroutine(DoAnimation());
	}

	IEnumerator DoAnimation() {
		for (int i=0; i<ticks.Length; i++) {
			Show();
			if (ticks[i].effect)
				Instantiate(ticks[i].effect, transform.position, Quaternion.identity);
			yield return new WaitForSeconds(ticks[i].duration);
			Hide();
			yield return new WaitForSeconds(ticks[i].waitTime);
		}
		// After the last tick the sprites stay shown; with no ticks they appear immediately.
		Show();
	}

	void Show() {
		for (int j=0; j<sprites.Length; j++) {
			sprites[j].SetActive(true);
		}
	}

	void Hide() {
		for (int j=0; j<sprites.Length; j++) {
			if (sprites[j])
				sprites[j].SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
