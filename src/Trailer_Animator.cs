/*
 * Lets keys drive a trailer camera: 1 runs the in sequence, 2 toggles the camera, 3 runs the out
 * sequence and 4 toggles the text object. Each sequence waits the listed durations, scaled by
 * timeMod, and flips the camera after each wait. It then forces a final state: the camera is on
 * after the in sequence and off after the out one.
 */
using UnityEngine;
using System.Collections;

public class Trailer_Animator : MonoBehaviour
{
	public float[] inSwitches;
	public float[] outSwitches;
	public Camera trailerCamera;
	public GameObject text;
	public float timeMod = 1;
	
	public Trailer_Animator()
	{
	}

	void Awake()
	{
		HideBS();
	}

	IEnumerator InCor()
	{
		HideBS();
		for (int i = 0; i < inSwitches.Length; i++)
		{
			yield return new WaitForSeconds(inSwitches[i] * timeMod);

			Switch();
		}
		ShowBS();
	}

	IEnumerator OutCor()
	{
		ShowBS();
		for (int i = 0; i < outSwitches.Length; i++)
		{
			yield return new WaitForSeconds(outSwitches[i] * timeMod);
			Switch();
		}
		HideBS();
	}

	public void Switch()
	{
		if (trailerCamera.enabled)
			HideBS();
		else
			ShowBS();
	}

	public void ShowBS()
	{
		trailerCamera.enabled = true;
	}

	public void HideBS()
	{
		trailerCamera.enabled = false;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			// Stops any running sequence first, so two sequences never flip the camera at the same
			// time.
			StopAllCoroutines();
			StartCoroutine(InCor());
		}

		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Switch();
		}

		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			StopAllCoroutines();
			StartCoroutine(OutCor());
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			if (text.activeSelf)
				text.SetActive(false);
			else
				text.SetActive(true);
		}
	}
}
