using UnityEngine;

/// <summary>
/// Двигает объект в рандомном направлении
/// </summary>
public class B_MoveRandom: MonoBehaviour 
{

	public Vector2 speed; // Скорость
	

	// Начальная позиция
	Vector3 startPos; 


	public Vector3 dir; // Направление
	
	public bool flying; // Летать

	float randomSpeed; // Вспомогательная для скорости 

	// Использовать для инициализации
	void Start () 
	{
		// Speed is chosen once between speed.x and speed.y.
		randomSpeed = Random.Range(speed.x, speed.y);// Назначается случайным старт
	}

	void Update () 
	{
		if(flying) // Летает потом
		transform.Translate(dir * randomSpeed * Time.deltaTime);
	}
	
	// Отправить сообщение
	void DoBehaviour()
	{
		// Each message toggles flight, so a second message stops it.
		flying = !flying;
	}
	
}
