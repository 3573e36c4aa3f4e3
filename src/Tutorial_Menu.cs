/*
 * Treats each direct child as one tutorial page, with exactly one active. GetTutorials rebuilds
 * the page list on Start and again on OnEnable. ShowNext and ShowPrevious wrap around: with 3
 * pages, Next from page 2 goes to 0 and Previous from page 0 goes to 2.
 */
using UnityEngine;

public class Tutorial_Menu : MonoBehaviour {

	public GameObject[] tutorials;

	int currentTutorial;

	void Start () {
		GetTutorials();
		// Ends on page 0.
		Show(1);
		Show(0);
	}

	void GetTutorials(){
		tutorials = new GameObject[transform.childCount];
		for(int i = 0; i < transform.childCount; i++){
			tutorials[i] = transform.GetChild(i).gameObject;
		}
	}

	void OnEnable(){
		GetTutorials();
		Show(1);
		Show(0);
	}

	/// <summary>
	/// An id outside the array deactivates every page but is still stored as the current page.
	/// </summary>
	void Show(int id){
		for(int i = 0; i < tutorials.Length; i++){
			if(i == id)
				tutorials[i].SetActive(true);
			else
				tutorials[i].SetActive(false);
		}
		currentTutorial = id;
	}

	public void ShowNext(){
		int id = currentTutorial + 1;
		if(id >= tutorials.Length)
			id = 0;
		Show(id);
	}

	public void ShowPrevious(){
		int id = currentTutorial - 1;
		if(id < 0)
			id = tutorials.Length - 1;
		Show(id);
	}

	void Update () {
	
	}
}
