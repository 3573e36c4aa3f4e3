/*
 * Shows a context button while the hero is within useDist of the LM_Button passed to Init. It
 * shows the stance button when the hero is on the skate and the hit button otherwise. Nothing
 * happens until Init is called, and both buttons start hidden.
 */
using UnityEngine;

public class PressHelper : MonoBehaviour
{
	float useDist;
	public GameObject stanceButton;
	public GameObject hitButton;
	bool show;
	LM_Button button;

	public PressHelper()
	{
	}

	// Use this for initialization
	void Start()
	{
		Hide();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!button)
			return;
		
		// Show runs every frame while the hero is in range, so the button shown follows the skate
		// state as it changes.
		if (Vector2.Distance(Hero.instance.transform.position, button.transform.position) <= useDist)
		{
			Show();
		}
		else
		{
			if (show)
				Hide();
		}
	}

	public void Show()
	{
		show = true;
		if (Hero.instance.onSkate)
		{
			if (stanceButton)
				stanceButton.SetActive(true);
			if (hitButton)
				hitButton.SetActive(false);
		}
		else
		{
			if (stanceButton)
				stanceButton.SetActive(false);
			if (hitButton)
				hitButton.SetActive(true);
		}
	}

 	public void Hide()
	{
		show = false;
		if (stanceButton)
			stanceButton.SetActive(false);
		if (hitButton)
			hitButton.SetActive(false);	
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, useDist);
	}

	public void Init(LM_Button but)
	{
		useDist = but.useDist;
		button = but;
	}
}
