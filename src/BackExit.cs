/*
 * Quits the application as soon as this object's Start runs.
 */
using UnityEngine;

public class BackExit : MonoBehaviour
{
		void Start ()
		{
				Application.Quit ();
		}

		void Update ()
		{
	
		}
}
