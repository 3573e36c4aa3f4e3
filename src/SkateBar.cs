/*
 * A fading skate meter. UpSkate resizes the fill to the hero's skates, toggles the skill markers,
 * fades everything in and schedules a fade out after showTime seconds. Start records each image
 * and text colour so SetAlpha can scale their alphas between zero and the original, then starts
 * the bar hidden. Appear and Fade share t, and Show and Close stop any running coroutine first, so
 * a fade reversed halfway continues from the current alpha.
 */
using UnityEngine;
using System.Collections;


using UnityEngine.UI;   
public class SkateBar : MonoBehaviour
{
    public Image fill;
	
	public float appearSpeed;
	public float fadeSpeed;
	public float showTime = 4f;
	
	public Image[] elements;
	public Text[] textElements;
	private Color[] startColors;
	private Color[] textStartColors;
    
    public static SkateBar instance;

    public int testSkates;
	
	private float t;

    public SkillIcon[] skillIcons;

    [System.Serializable]
    public class SkillIcon
    {
        public GameObject go;
        public int level; 
    }

    void Awake()
    {
        instance = this;
    }
	
	void Start () 
    {

        startColors = new Color[elements.Length];
        for (int i = 0; i < elements.Length; i++)
        {
            startColors[i] = elements[i].color;
        }

        textStartColors = new Color[textElements.Length];
        for (int i = 0; i < textElements.Length; i++)
        {
            textStartColors[i] = textElements[i].color;
        }
        SetAlpha(0);
    }
    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(Appear());
    }
    public void Close()
    {
        StopAllCoroutines();
        StartCoroutine(Fade());
    }
    
    public void UpSkate()
    {
        UpdateBar();
        UpdateIcons();
        Show();
        // Schedules the bar to hide showTime seconds after the latest update.
        CancelInvoke("Close");
        Invoke("Close", showTime);
    }
    
	IEnumerator Appear()
	{
		// MoveTowards lands exactly on 1, so the exact comparison ends the loop.
		while(t != 1)
		{
			t = Mathf.MoveTowards(t,1,Time.deltaTime * appearSpeed);
			SetAlpha(t);
			yield return new WaitForEndOfFrame();
		}
	}
	IEnumerator Fade()
	{
		while(t != 0)
		{
			t = Mathf.MoveTowards(t,0,Time.deltaTime * fadeSpeed);
			SetAlpha(t);	
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void SetAlpha(float t)
	{
		for(int i = 0 ; i < elements.Length; i++)
		{
			Color newColor = startColors[i];
			// Alpha runs from 0 up to the element's own starting alpha: t 0.5 with a starting
			// alpha of 0.8 gives 0.4.
			newColor.a = Mathf.Lerp(0,startColors[i].a,t);
			elements[i].color = newColor;
		}
        for (int i = 0; i < textElements.Length; i++)
        {
            Color newColor = textStartColors[i];
            newColor.a = Mathf.Lerp(0, textStartColors[i].a, t);
            textElements[i].color = newColor;
        }
	}

    private void UpdateBar()
    {
        // A full bar stands for 49 skates: 49 fills it, and 24 gives a scale of about 0.49.
        float fillWidth = (float)HeroStats.instance.skates / 49f;
        Vector3 newScale = Vector3.one;
        newScale.x = fillWidth;
        fill.rectTransform.localScale = newScale;
    }

    private void UpdateBar(int skates)
    {

        float fillWidth =(float) skates / 49f;
        Vector3 newScale = Vector3.one;
        newScale.x = fillWidth;
        fill.rectTransform.localScale = newScale;
    }
    private void UpdateIcons()
    {
        foreach (SkillIcon s in skillIcons)
        {
            // A marker stays visible while skates are below its level; for example, a level 10
            // marker hides once skates reach 10.
            if (HeroStats.instance.skates < s.level)
            {
                s.go.SetActive(true);
            }
            else
            {
                s.go.SetActive(false);
            }
        }
    }
    
	void Update () 
    {
        
	}

    void OnDrawGizmos()
    {
    }
}
