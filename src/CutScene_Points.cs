using UnityEngine;

/// <summary>
/// Двигает позицию игрока по точкам
/// </summary>
public class CutScene_Points : MonoBehaviour 
{
	public Transform[] points; // Целевые точки

	public float speed; // Скорость

	public int currentPoint; // Текущая точка

	public bool onStart = true; // Запустить при старте
	
	public bool isReturn = true; // Возврат
	
	public float acceptanceOffset = 0.5f; // Оффсет точности

	float z; // Позиция z

	public float waitTime; // Таймер ожидания
	
	float timer; // Таймер

	bool active;

	public GameObject activate; // Активирует обьект

	// Использовать для инициализации
	void Start () 
	{

		// With onStart the cutscene begins at once; otherwise DoBehaviour starts it.
		if(!onStart || active) // Проверка запуска при старте и активации
			return;
		
		active = true;


		// The camera's z is kept so targets do not change depth.
		z = Camera.main.transform.position.z; // Запись позиции z
		
		Camera.main.GetComponent<CameraController>().DisableHeroFollowing(); // Выключает следование камеры за героем
		
		Hero.instance.blockMovement = true; // Блокировка перемещения героя

	}
	
	public void DoBehaviour()
	{
		if(active)
			return;

		active = true;

		z = Camera.main.transform.position.z; // Запись позиции z
		
		Camera.main.GetComponent<CameraController>().DisableHeroFollowing(); // Выключает следование камеры за героем
		
		Hero.instance.blockMovement = true; // Блокировка перемещения героя
	}

	// Обновлять каждый кадр
	void Update () 
	{

		if(!active)// Если неактиваен нечего делать
			return;
		
		// Назначение целевой точки
		Vector3 target = points[points.Length-1].position; // По умолчанию последняя
		
		if(currentPoint < points.Length) // Если не последняя
		{
			if(isReturn) // Если возвращается
			{
				// Never true inside the check above, so the hero is not targeted here.
				if(currentPoint > points.Length-1) // Если позиция точка выше длинны последней
				target = Hero.instance.transform.position; // Целевая точка - это позиция героя

				else
				target = points[currentPoint].position; // Если позиция не выше длинны то назначается в точку
			}
			else
			{
				target = points[currentPoint].position; // Если нет возврата то назначается в точку
			}

		}
		
		target.z = z; // Назначение цели по z
		
		timer -= Time.deltaTime; // Таймер

		// Waits waitTime at each point before moving on.
		if(timer <= 0) // Если таймер меньще или равен нулю
		{

		Vector3 pos = Camera.main.GetComponent<CameraController>().lookPoint; // Позиция точки смотрения
		
		pos = Vector3.MoveTowards(pos, target, Time.deltaTime * speed); // Перемещение к цели
		
		Camera.main.GetComponent<CameraController>().lookPoint = pos;
		}

		// Counts up once more after the last point, which ends the scene below.
		if(Vector2.Distance(target, Camera.main.GetComponent<CameraController>().lookPoint) < acceptanceOffset && currentPoint <= points.Length) // Если дистанция меньше
		{
			timer = waitTime; // Запус таймера
			currentPoint++; // Увеличение текущей точки
		}



		if(currentPoint >= points.Length && timer <= 0) // Если вся
		{
			
			if(isReturn)
				Camera.main.GetComponent<CameraController>().lookAtPlayer = true; // Камера смотрит на игрока
			
			Hero.instance.blockMovement = false; // Разблокировка игрока

			// Disabled before activate, so it runs once.
			this.gameObject.SetActive(false); // Пропадает
			
			if(activate)// Если есть обьект для активации 
			{
				activate.SetActive(true); // Активируем его
				activate.transform.SendMessage("DoBehaviour"); // Отправляем сообщение
			}
		}
	}
}
