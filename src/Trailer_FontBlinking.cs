/*
 * Alternates the text colour between its starting colour and color2, switching every switchRate
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Trailer_FontBlinking : MonoBehaviour
{
	Color color1;
	public Color color2;
	public Text text;
	public float switchRate;
	bool switched;
	float switchTimer;

	public Trailer_FontBlinking()
	{
	}

	// Use this for initialization
	void Start()
	{
		color1 = text.color;
	}

	void Switch()
	{
		if (switched)
			text.color = color1;
		else
			text.color = color2;

		switched = !switched;
	}

	void Update()
	{
		// The timer starts at zero, so the first switch to color2 happens on the first frame.
		switchTimer -= Time.deltaTime;
		if (switchTimer < 0) 
		{
			Switch();
			switchTimer = switchRate;
		}
	}
}
