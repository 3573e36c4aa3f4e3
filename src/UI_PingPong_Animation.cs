/*
 * Fades an Image's alpha between 0 and 1 and back. Mathf.PingPong on time times speed drives it,
 * so speed 1 gives a full cycle every 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PingPong_Animation : MonoBehaviour {

	Image image;
	public float speed;

	void Start () {
		image = GetComponent<Image>();
	}

	void Update () {
		Color col = image.color;
		col.a = Mathf.PingPong(Time.time * speed, 1);
		image.color = col;
	}
}
