using UnityEngine;
using System.Collections;

/// <summary>
/// Запускает движения вращения
/// </summary>
public class B_RotateTo : MonoBehaviour 
{

	Vector3 startAngles; // Начальное вращение

	public Vector3 targetAngles; // Целевое вращение
	
	public float speed; // Скорость


	// Использовать для инициализации
	void Start () 
	{
		startAngles = transform.eulerAngles;
	}
	

	// Отправка сообщений
	public void DoBehaviour()
	{
		StartCoroutine( ERotate(1));
	}
	
	IEnumerator ERotate(int dir)
	{
		Vector3 angles;
		
		if(dir == 1)
			angles = targetAngles;
		else
			angles = startAngles;
		
		// Ends only when eulerAngles exactly equals targetAngles; normalised angles such as -90
		// read back as 270 and can keep the loop running.
		while(transform.eulerAngles != targetAngles)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(angles), Time.deltaTime * speed);
			
			// One step per frame, after rendering.
			yield return new WaitForEndOfFrame();
		}
	}

	// Обновлять каждый кадр
	void Update () 
	{
	
	}
}
