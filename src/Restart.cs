/*
 * Reloads the current scene on a click or with three or more touches.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{

	void OnMouseDown()
	{

		Application.LoadLevel(Application.loadedLevel);
	}

	void Update()
	{
		if (Input.touchCount > 2)
			Application.LoadLevel(Application.loadedLevel);
	}

}
