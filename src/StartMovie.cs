/*
 * Plays the startup movie unless a static flag says it was already watched. While it plays, the
 * menu and game objects are hidden. After two seconds End sets the flag, hides this object and
 * shows the menu and game again.
 */
using UnityEngine;

public class StartMovie : MonoBehaviour {

	public GameObject bratavia;
	public GameObject menu;
	public GameObject game;

	void Awake()
	{
		// When already watched, End runs at once, so the menu appears without the movie.
		if(Menu_BRATAVIA.watchedBRATAVIA)
		{
			End ();
			return;
		}

		Handheld.PlayFullScreenMovie("cm-logo2.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		Invoke ("End", 2);
		menu.SetActive(false);
		game.SetActive(false);
	}

	void End(){
		Menu_BRATAVIA.watchedBRATAVIA = true;
		gameObject.SetActive(false);
		menu.SetActive(true);
		game.SetActive(true);
	}

	void OnGUI()
	{
	}
}
