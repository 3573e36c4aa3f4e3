using UnityEngine;

/// <summary>
/// Запускает событие при старте
/// </summary>
public class AutoActivate : MonoBehaviour 
{

	// Использовать для инициализации
	void Start () 
	{
		// The 0.1 s delay lets other components on the object finish their own Start first.
		Invoke("Do", 0.1f);
	}
	
	void Do()
	{
		
		// Without SendMessageOptions, a missing receiver logs an error.
		transform.SendMessage("DoBehaviour");
	}

	// Обновлять каждый кадр
	void Update () 
	{
	
	}
}
