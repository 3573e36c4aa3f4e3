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
								// The timer adds the fixed step once per rendered frame, so the
								// real wait depends on frame rate.
								timer += Time.fixedDeltaTime;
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
