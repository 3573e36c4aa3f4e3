/*
 * A singleton panel of three text values. Show sets the texts, enlarges the chosen one by scaleMod
 * and makes every part opaque. Each frame the scales ease back to their recorded start values.
 * Once showTime has passed, the parts fade out over one second. Start colours and scales are
 * recorded in Awake, and then everything is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCounter : MonoBehaviour {
	public Text redText,greenText,critText;
	public float scaleMod = 1.1f;
	public float showTime;
	float timer;
	public Part[] parts;
   
    [System.Serializable]
    public class Part
    {
        public GameObject obj;
        [HideInInspector]
        public Color startColor;
        public Vector3 startScale;

        public void SetStartParams()
        {
            startScale = obj.transform.localScale;
            if (obj.GetComponent<Image>())
            {
                startColor = obj.GetComponent<Image>().color;
            }
            else if (obj.GetComponent<Text>())
            {
                startColor = obj.GetComponent<Text>().color;
            }
        }
    }
    void Awake()
    {
        instance = this;
        // A large starting value keeps Update's fade from running before the first Show.
        timer = 999;
        Init();
    }
	void Init ()
	{
		foreach(Part p in parts)
        {
		    if(p.obj)
            {
                p.SetStartParams();
            }
        }
        Hide();
	}
	public void Hide()
	{
		SetAlpha(0);
	 
	}
	void SetAlpha(float alpha)
	{
        foreach (Part p in parts)
        {
            if (p.obj)
            {
                // Only alpha changes; the colour channels come from the recorded start colour.
                Color color = p.startColor;
                color.a = alpha;
                if (p.obj.GetComponent<Image>())
                {
                    p.obj.GetComponent<Image>().color = color;
                }
                else if (p.obj.GetComponent<Text>())
                {
                    p.obj.GetComponent<Text>().color = color;
                }
            }
        }
	}
	public void Show(string red,string green,string crit,int id)
	{
		timer = 0;
		redText.text = red;
		greenText.text = green;
		critText.text = crit;
		// The id picks which text pops: 0 red, 1 green, 2 crit; any other value enlarges none.
		if(id == 0)
		{
			redText.transform.localScale = Vector3.one * scaleMod;
		}
		if(id == 1)
		{
			greenText.transform.localScale = Vector3.one * scaleMod;
		}
		if(id == 2)
		{
			critText.transform.localScale = Vector3.one * scaleMod;
		}
		SetAlpha(1);
	}
	public static CoinCounter instance;
	void Update ()
	{
		timer += Time.deltaTime;
        foreach (Part p in parts)
        {
            if (p.obj)
            {
                if (p.obj.transform.localScale != p.startScale)
                {
                    p.obj.transform.localScale = Vector3.MoveTowards(p.obj.transform.localScale, p.startScale, Time.deltaTime);
                }
            }
        }
		if(timer >= showTime)
		{
			// The fade lasts one second after showTime: with showTime 2 and timer 2.25, alpha
			// becomes 0.75. From t = 1 on, SetAlpha is skipped and the last value stays.
			float t = timer - showTime;
			if(t >= 1)
			{
				return;
			}
			SetAlpha(1 - (timer - showTime));
		}
	}
}
