/*
 * Fades a black screen in on Start, switches the death screen on under it, then fades the black
 * screen out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DeathScreen : MonoBehaviour {

	Color startBlackScreenColor;
	public Image blackScreen;
	public float blackScreenAppearSpeed;
	public float blackScreenDisappearSpeed;
	public GameObject screenMain;
	public GameObject disableGO;
	void Start () {
		startBlackScreenColor = blackScreen.color;
		screenMain.SetActive(false);
		ShowBS();
	}

	public void ShowBS() {
		// Stopping all coroutines first keeps an appear fade and a close fade from running
		// together.
		StopAllCoroutines();
		StartCoroutine(AppearBS());
	}

	public void CloseBS() {
		StopAllCoroutines();
		Hero.instance.blockMovement = true;
		StartCoroutine(FadeBS());
	}

	IEnumerator AppearBS() {
		blackScreen.gameObject.SetActive(true);
		float t = 0;
		// Mathf.MoveTowards clamps t to exactly 1, so the exact comparison ends the loop. The
		// speeds must be positive, or t never moves.
		while (t != 1) {
			t = Mathf.MoveTowards(t, 1, Time.deltaTime * blackScreenAppearSpeed);
			SetBSAlpha(t);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.5f);
		if (disableGO){
			disableGO.SetActive(false);
		}
		screenMain.SetActive(true);

		// Fading out follows straight after the screen is shown, and hero movement is blocked.
		CloseBS();
	}

	IEnumerator FadeBS() {
		float t = 1;
		while (t != 0) {
			t = Mathf.MoveTowards(t, 0, Time.deltaTime * blackScreenDisappearSpeed);
			SetBSAlpha(t);
			yield return new WaitForEndOfFrame();
		}
		blackScreen.gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps t from 0 to 1 onto an alpha from 0 to the image's original alpha. For example, t = 0.5
	/// with a starting alpha of 0.8 gives 0.4.
	/// </summary>
	public void SetBSAlpha(float t) {
		Color color = startBlackScreenColor;
		color.a = Mathf.Lerp(0, startBlackScreenColor.a, t);
		blackScreen.color = color;
	}

}
