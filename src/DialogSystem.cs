/*
 * A singleton dialog panel: Start registers the instance and hides the holder. Show calls
 * GUIManager.ResetIn before showing it, and SetMessage writes the text for character 1 or 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSystem : MonoBehaviour {
	public static DialogSystem instance;
	public Text char1Text;
	public Text char2Text;
	public GameObject holder;
	// Use this for initialization
	void Start () {
		instance = this;
		Hide();
	}

	public void Show()
	{
		GUIManager.instance.ResetIn();
		holder.SetActive(true);
	}

	public void Hide()
	{
		holder.SetActive(false);
	}

	public void SetMessage(string str, int character)
	{
		// Any other character number leaves both texts unchanged.
		if(character == 1)
		{
			char1Text.text = str;
		}
		if(character == 2)
		{
			char2Text.text = str;
		}
	}

	public void Clear()
	{
		char1Text.text = string.Empty;
		char2Text.text = string.Empty;
	}
}
