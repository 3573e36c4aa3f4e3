/*
 * Plays a scripted chat on the phone. StartAnim fades in over a black screen, shows the phone and
 * sets animate. Update then passes messages one at a time to SmartPhoneUI, each after the wait
 * time or on a click. EndAnim runs after the last message or on Escape. It marks the dialog
 * watched, saves, and then either loads level 1 or activates endObj. The endAnimation flag stops
 * EndAnim from starting twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SmartPhoneAnimator : MonoBehaviour {
	
	public SmartPhoneUI.Message[] messages;
	private float timer;
	public int current;
	
	public bool animate;
	
	public GameObject phone;
	
	public bool startMenu;
	
	public GameObject endObj;
	
	public GameObject[] phoneObjs;
	
	public bool startBlackScreen = true;
	
	public bool endAnim = true;
	
	bool endAnimation;
	
	// Use this for initialization
	void Start () {
		// On the start menu a dialog already watched is skipped: level 1 loads and this object
		// turns off.
		if(startMenu&&Game.instance.progressData.stats.watchedDialog){
			MainMenu.instance.LoadLevel(1);
			gameObject.SetActive(false);
			return;
		}
		StartCoroutine(StartAnim());
		
	}
	
	IEnumerator StartAnim(){
		if(startBlackScreen){
			GUIManager.instance.ShowBlackScreen();
			HidePhone();
		}
		
		yield return new WaitForSeconds(3f);
		ShowPhone();
		GUIManager.instance.HideHud();
		
		HideOtherMenus();
		
		if(startBlackScreen){
			GUIManager.instance.HideBlackScreen();
		}
		
		yield return new WaitForSeconds(3f);
	
		animate = true;
	}
	
	/// <summary>
	/// Progress is saved first, before either three-second wait.
	/// </summary>
	IEnumerator EndAnim(){
		Game.instance.progressData.stats.watchedDialog=true;
		Game.instance.Save();
		if(endAnim){
			yield return new WaitForSeconds(3f);
			animate = false;
		
			GUIManager.instance.ShowBlackScreen();
			
			yield return new WaitForSeconds(3f);
			
			if(startMenu){
				MainMenu.instance.LoadLevel(1);
			}else{
				endObj.SetActive(true);
			}
		}else{
			endObj.SetActive(true);
		}
	}
	
	public void HideOtherMenus(){
		if(!MainMenu.instance){return;}
		MainMenu.instance.HideMenus();
		MainMenu.instance.HideSkater();
	}
	
	public void ShowPhone(){
		phone.SetActive(true);
		for(int i=0;i<phoneObjs.Length;i++){
			phoneObjs[i].SetActive(true);
		}
	}
	
	public void HidePhone(){
		phone.SetActive(false);
		for(int i=0;i<phoneObjs.Length;i++){
			phoneObjs[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!animate){
			return;
		}
		timer-=Time.deltaTime;
		if(timer<=0){
			AddNext();
		}
		
		// A click adds the next message at once, so two can be added in a frame if the timer also
		// ran out.
		if(Input.GetMouseButtonDown(0)){
			AddNext();
		}
			
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!endAnimation){
				endAnimation = true;
				StartCoroutine(EndAnim());
			}
			Debug.Log("Close Dialog");
		}
	}
	
	void AddNext(){
		if(current<messages.Length){
			SmartPhoneUI.instance.AddMessage(messages[current]);
			current++;
		}
		// This is checked again after the add, so the end starts as soon as the last message
		// appears.
		if(current>=messages.Length){
			if(!endAnimation){
				endAnimation = true;
				StartCoroutine(EndAnim());
			}
			return;
		}
		// Timer takes the wait time of the next message to show, not the one just added.
		timer = messages[current].waitTime;
	}
}
