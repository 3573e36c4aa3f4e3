using UnityEngine;
using System.Collections;

/// <summary>
/// Срабатывает победа уровня
/// </summary>
public class B_Win : MonoBehaviour 
{

	public float time; // Таймер для победы уровня

	// Использовать для инициализации
	void Start () 
	{
	}
	
	public void DoBehaviour()
	{
		// Each call starts its own timer, so Win can be called more than once.
		StartCoroutine(Do());
	}
	
	IEnumerator Do()
	{
		yield return new WaitForSeconds(time);
		
		Game.instance.Win();
	}

	// Обновлять каждый кадр
	void Update () 
	{
	
	}
}
