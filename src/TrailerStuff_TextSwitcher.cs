/*
 * Cycles through texts, showing only one at a time for showTime seconds each, and loops forever.
 */
using UnityEngine;
using System.Collections;

public class TrailerStuff_TextSwitcher : MonoBehaviour
{
	public GameObject[] texts;
	public float showTime;

	public TrailerStuff_TextSwitcher()
	{
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(Anim());
	}

	IEnumerator Anim()
	{
		for (int i = 0; i < texts.Length; i++)
		{
			Switch(i);
			yield return new WaitForSeconds(showTime);
		}
		// Starts a new coroutine to repeat the cycle after the last text.
		StartCoroutine(Anim());
	}

	void Switch(int id)
	{
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].SetActive(false);
			if (i == id)
				texts[i].SetActive(true);
		}
	}

	void Update()
	{
	}
}
