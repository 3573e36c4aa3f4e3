/*
 * Reveals a Text component's content one character at a time. DoBehaviour reads the current text
 * and starts Do. Do runs i from 0 to the length inclusive, so "Hi" shows "", then "H", then "Hi".
 * Each step waits until the summed fixedDeltaTime reaches typeDelay, adding once per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextTypeAnimation : MonoBehaviour {
	
	public float typeDelay;
	string text;
	Text textInst;

	void DoBehaviour () {
		textInst = GetComponent<Text>();
		text = textInst.text;
		StartCoroutine(Do());
	}
	
	IEnumerator Do()
	{
		string curText = string.Empty;
		for(int i = 0; i <= text.Length; i++)
		{
			curText = text.Substring(0,i);
			textInst.text = curText;
			float timer = 0f;
			while(timer < typeDelay)
			{
				timer += Time.fixedDeltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
	}
	

	void Update () {
	
	}
}
