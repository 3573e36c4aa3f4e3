using UnityEngine;

/// <summary>
/// Делает задержку
/// </summary>
public class B_Delay : MonoBehaviour 
{

	public GameObject target; // Целевой объект

	public float delay; // Таймер

	// Отправить сообщение
	void DoBehaviour()
	{
		// Each call schedules its own Transfer, so repeated calls send repeated messages.
		Invoke("Transfer", delay); // Таймер на отправку сообщения
	}
	
	// Запуск целевого объекта
	void Transfer()
	{
		target.transform.SendMessage("DoBehaviour");
	}
}
