/*
 * On Escape, shows backGO, hides this object and, when pause is set, pauses the game through
 * Game.instance.
 */
using UnityEngine;

public class BackMenu : MonoBehaviour
{
		public GameObject backGO;
		public bool pause;

		void Start ()
		{
	
		}

		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						backGO.SetActive (true);
						gameObject.SetActive (false);
						if (pause) {
								Game.instance.Pause ();
						}
				}
	
		}
}
