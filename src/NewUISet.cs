using UnityEngine;

public class NewUISet : MonoBehaviour
{
	public bool trick;
	public bool jump;
	public bool stance;

	public NewUISet()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Icons 0, 1 and 2 are jump, stance and trick, in that order.
		GUI_Zone_Helper.instance.icons[0].on = jump;
		GUI_Zone_Helper.instance.icons[1].on = stance;
		GUI_Zone_Helper.instance.icons[2].on = trick;
		
		
		// Show is re-run only when the helper is already shown. A hidden helper stays hidden.
		if (GUI_Zone_Helper.instance.IsShow()) {
            GUI_Zone_Helper.instance.Show(); 
        }
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
