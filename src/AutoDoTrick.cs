using UnityEngine;

/// <summary>
/// Запускает событие при включении
/// </summary>
public class AutoDoTrick : MonoBehaviour {
	
	
	public GameObject target; // Целевой объект
	
	public float time; // Таймер
	
	// Событие при включении
	void OnEnable()
	{
		// Runs again on each re-enable, so an object toggled on twice sends the message twice.
		Invoke("DoBehaviour", time); // Таймер на отправку сообщения
	}
	
	// Отправить сообщение
	void DoBehaviour ()
	{
		target.SendMessage("DoTrick", SendMessageOptions.DontRequireReceiver);
	}
}
