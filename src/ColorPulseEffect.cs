/*
 * Pulses an Image between its starting colour and targetColor, remapping the sine from -1..1 to a
 * 0..1 blend factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPulseEffect : MonoBehaviour
{
    Color startColor;
    public Color targetColor;
    public float speed;
    Image sprite;
	float t;
    void Start()
    {
        sprite = GetComponent<Image>();
        startColor = sprite.color;
    }

    void Update()
    {
         t = (Mathf.Sin(Time.time * speed) + 1) / 2;
        sprite.color = Color.Lerp(startColor, targetColor, t);
    }
}
