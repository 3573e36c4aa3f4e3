using UnityEngine;
using System.Collections;

public class ActivateGOByTime : MonoBehaviour {

	public CompEvent[] events;
	// Use this for initialization
	void Start () {
		// Every target starts hidden. Delays run one after another, so each delay counts from the
		// previous activation.
		for(int i = 0; i < events.Length; ++i)
			events[i].go.SetActive(false);

		StartCoroutine(Do());
	}

	IEnumerator Do ()
	{
		for (int i = 0; i < events.Length; ++i) 
		{

						float timer = 0;
			
						while (timer < events[i].delay) 
						{
								// The timer adds each rendered frame's time, so the delay is in
								// seconds whatever the frame rate.
								timer += Time.deltaTime;
								yield return new WaitForEndOfFrame ();
						}

			events[i].go.SetActive(true);
			// The activated object is sent DoBehaviour, and objects without it are ignored.
			events[i].go.SendMessage("DoBehaviour",SendMessageOptions.DontRequireReceiver);
				}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[System.Serializable]
	public class CompEvent
	{
		public float delay = 0;
		public GameObject go;
	}
}
