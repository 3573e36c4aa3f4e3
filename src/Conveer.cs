using UnityEngine;

/// <summary>
/// Эффект конвейра
/// </summary>
public class Conveer : MonoBehaviour {
	
	public GameObject[] go; // Массив появляющихся объектов
	
	public Vector2 rate; // Интервал
	
	public Vector3 offset; // Оффсет
	
	public float speed; // Скорость
	
	float t; // Таймер
	float targetT; // Цель-Таймер
	
	// Использовать для инициализации
	void Start () 
	{	
		// The interval is random between rate.x and rate.y each time.
		targetT = Random.Range(rate.x, rate.y);
	}
	
	// Обновлять каждый кадр
	void Update () 
	{
		t+=Time.deltaTime;	
		
		if(t > targetT)
		{
			t = 0;
			
			targetT = Random.Range(rate.x, rate.y);
			
			// An int Range excludes its maximum, so every element can be picked; an empty go
			// throws.
			SpawnObject(Random.Range(0, go.Length));
		}
	}
	
	void SpawnObject(int i)
	{
		GameObject g = Instantiate(go[i], transform.position, transform.rotation) as GameObject;
		
		// The item gets its own one-way B_Move that destroys it on arrival.
		B_Move b = g.AddComponent<B_Move>(); // Добавление компонента B_move
		
		b.speed = speed;
		b.loop = false;
		b.destroyOnEnd = true;
		
		b.targetPos = transform.position + offset; // Назначение целевой позиции
		
		b.DoBehaviour();
	}
}
