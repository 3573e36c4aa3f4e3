/*
 * Plays a timed intro with hero movement blocked. After one second the text fades in, holds for
 * three seconds, then fades out together with the black background. The object then destroys
 * itself and releases movement. DoBehaviour starts the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Intro : MonoBehaviour
{
    public Text text;
    public Image background;

    private  void DoBehaviour()
    {
        StartCoroutine(intro());
    }

    private IEnumerator intro()
    {
        Hero.instance.blockMovement = true;

        Color clearWhite = new Color(1, 1, 1, 0);
        Color clearBlack = new Color(0, 0, 0, 0);

        text.color = clearWhite;

        float _timer = 0;

        yield return new WaitForSeconds(1f);

        // Lerp's t is elapsed seconds, so the fade-in takes about 0.9 seconds and stops at alpha
        // 0.9 rather than 1.
        while (text.color.a < 0.9)
        {
            _timer += Time.deltaTime;
            text.color = Color.Lerp(clearWhite, Color.white, _timer);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3f);

        _timer = 0;
        // Ends once t reaches 1 and alpha is exactly 0.
        while (text.color.a > 0)
        {
            _timer += Time.deltaTime;
            text.color = Color.Lerp(Color.white, clearWhite, _timer);
            background.color = Color.Lerp(Color.black, clearBlack, _timer);
            yield return new WaitForEndOfFrame();
        }
        Hero.instance.blockMovement = false;
        Destroy(gameObject);
    }

	// Update is called once per frame
	private void Update()
	{
	
	}
}
