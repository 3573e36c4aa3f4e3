/*
 * Runs the skill-unlock popup. Init hides the HUD holder and freezes time with a time scale of 0.
 * ShowTutorial opens the tutorial window and hides this one. Nothing in this component restores
 * the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockSkill_Window : MonoBehaviour {

	public GameObject hudHolder;

	public Text skillName;

	int id;

	public GameObject tutWindow;

	void Start () {
	}

	public void Init(){
		hudHolder.SetActive(false);
		Time.timeScale = 0;
	}

	public void ShowTutorial(){
		tutWindow.SetActive(true);
		gameObject.SetActive(false);
	}

	void Update () {
	
	}
}
