/*
 * Plays a one-time caption: it fades a panel in, then the text colour, types the string letter by
 * letter with a sound, waits, fades both out, and then destroys the canvas and this object. Do
 * starts the sequence. The active flag is never reset, so a second call while it runs does
 * nothing. The particle effect emits only while the sequence runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LocationGUIMessage : MonoBehaviour
{
    public Image panel;
    public string text;
    public Text textInst;
    public float panelAlphaSpeed;
    public float textlAlphaSpeed;
    public float typeDelay;
    public float wait;
    public AudioClip typeSound;
    public ParticleSystem effect;
    public GameObject canvas;
    string curText;
    bool active;

    public LocationGUIMessage()
    {
    }

    public void Do()
    {
        if (!active)
            StartCoroutine(GoAnimation());
    }

    void Start()
    {
        effect.enableEmission = false;
    }

    IEnumerator GoAnimation()
    {
        active = true;
        effect.enableEmission = true;
        Color pColor = new Color(1, 1, 1, 0);
        Color tColor = textInst.color;
        tColor.a = 0;
        panel.color = pColor;
        textInst.color = tColor;
        while (pColor.a < 1)
        {
            pColor.a = Mathf.MoveTowards(pColor.a, 1, Time.deltaTime * panelAlphaSpeed);
            panel.color = pColor;
            // Each fade step adds deltaTime times the speed, so a speed of 2 takes about half a
            // second.
            yield return new WaitForEndOfFrame();
        }

        while (tColor.a < 1)
        {
            tColor.a = Mathf.MoveTowards(tColor.a, 1, Time.deltaTime * textlAlphaSpeed);
            textInst.color = tColor;
            yield return new WaitForEndOfFrame();
        }
			
        // i runs up to text.Length inclusive, so the last substring is the whole string and the
        // first is empty; five letters give six steps and six sounds.
        for (int i = 0; i <= text.Length; i++)
        {
            curText = text.Substring(0, i);
            textInst.text = curText;
            AddLetter();
            yield return new WaitForSeconds(typeDelay);
        }
	    
        yield return new WaitForSeconds(wait);
	    
        while (tColor.a > 0)
        {
            tColor.a = Mathf.MoveTowards(tColor.a, 0, Time.deltaTime * textlAlphaSpeed);
            textInst.color = tColor;
            yield return new WaitForEndOfFrame();
        }

        while (pColor.a > 0)
        {
            pColor.a = Mathf.MoveTowards(pColor.a, 0, Time.deltaTime * panelAlphaSpeed);
            panel.color = pColor;
            yield return new WaitForEndOfFrame();
        }

        effect.enableEmission = false;
        Destroy(canvas);
        Destroy(gameObject);
    }

    void AddLetter()
    {
        GetComponent<AudioSource>().clip = typeSound;
        GetComponent<AudioSource>().PlayOneShot(typeSound);
    }
}
