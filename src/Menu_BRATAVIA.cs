/*
 * Plays an intro splash once per run. After startWaitTime the text fades in, stays for
 * bratavia_Time seconds, then fades out together with the background, and the object disables
 * itself. The static watchedBRATAVIA flag is set at the end and makes any later Start hide the
 * object at once. It is a plain static field, so it resets when the application restarts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Menu_BRATAVIA : MonoBehaviour
{
    public Image bg;
    public Text bratavia;
    public static bool watchedBRATAVIA;
    public float startWaitTime = 1f;
    public float appearSpeed = 1f;
    public float bratavia_Time = 2f;
    public float disapearSpeed = 1f;

    public Menu_BRATAVIA()
    {
    }

    void Start()
    {
        if (watchedBRATAVIA)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(Anim());
        }
    }

    IEnumerator Anim()
    {
        float t = 0;
        Color col = bratavia.color;
        col.a = t;
        bratavia.color = col;
		
        yield return new WaitForSeconds(startWaitTime);
        // The exact comparison ends the loop because MoveTowards lands exactly on its target.
        while (t != 1)
        {
            t = Mathf.MoveTowards(t, 1, Time.deltaTime * appearSpeed);
            col.a = t;
            bratavia.color = col;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(bratavia_Time);
        while (t != 0)
        {
            t = Mathf.MoveTowards(t, 0, Time.deltaTime * disapearSpeed);
            col.a = t;
            bratavia.color = col;
            Color bgCol = bg.color;
            bgCol.a = t;
            bg.color = bgCol;
            yield return new WaitForEndOfFrame();
        }
		
        gameObject.SetActive(false);
        watchedBRATAVIA = true;
    }

    void Update()
    {
    }
}
