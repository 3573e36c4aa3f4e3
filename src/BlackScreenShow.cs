using UnityEngine;
using System.Collections;

/// <summary>
/// Показывает загрузку при старте
/// </summary>
public class BlackScreenShow : MonoBehaviour 
{

	public float delay; // Задержка
	public GameObject activate; // Объект для активации

	void DoBehaviour()
	{
		StartCoroutine(Do());
	}
	
	IEnumerator Do()
	{
		yield return new WaitForSeconds(delay);
		
		GUIManager.instance.ShowBlackScreen();
		
		// Gives the black screen a second before activate turns on.
		yield return new WaitForSeconds(1);

		if(activate)
		activate.SetActive(true);

	}

	// Обновлять каждый кадр
	void Update () 
	{
	
	}
}
