using UnityEngine;
using System.Collections;

/// <summary>
/// Комета, которая взрывается в определенном месте
/// </summary>
public class Comet : MonoBehaviour {
	
	
	
	[HideInInspector]
	public GameObject enemyPrefab; // Враг
	
	public GameObject explosionPrefab; // Взрыв
	
	[HideInInspector]
	public float time; // Таймер
	
	[HideInInspector]
	public Vector3 endPos; // Конечная позиция
	
	Vector3 startPos; // Начальная позиция
	
	
	/// <summary>
	/// Call after placing the comet; the start point is read from its position here.
	/// </summary>
	public void Init(Vector3 pos, float t) // Инициализация
	{
		time = t; // Таймер
		
		startPos = transform.position;
		
		endPos = pos;
		
		Vector3 dir = endPos - startPos; // Направление
		dir.Normalize(); // Нормализация
		
		// Turns the forward axis to face the flight direction.
		transform.rotation = Quaternion.LookRotation(dir); // Вращение
		
		StartCoroutine ( flight() );
	}
	
	IEnumerator flight()
	{
		float t = 0;
		
		// Ends when Lerp reaches its end at t/time of 1 or more; a time of 0 gives NaN.
		while(transform.position != endPos)
		{
			t+=Time.deltaTime;
			
			transform.position = Vector3.Lerp(startPos, endPos, t/time);
			
			yield return new WaitForEndOfFrame();
		}
		
		if(explosionPrefab)
			Instantiate(explosionPrefab, transform.position, transform.rotation); // Создание взрыва
		
		if(enemyPrefab)
			Instantiate(enemyPrefab, transform.position, Quaternion.identity); // Создание врага
		
		// The enemy is spawned before the comet is removed.
		Destroy(gameObject);
	}
}
