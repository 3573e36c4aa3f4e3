using UnityEngine;

/// <summary>
/// Эффект моргания
/// </summary>
public class Blinking_Light : MonoBehaviour {
	
	public Vector2 intervalOff; // Интервал выключения
	public Vector2 intervalOn; // Интервал включения
	
	float timer;
	
	public GameObject[] objs; // Массив появляющихся объектов
	
	/// <summary>
	/// timer starts at 0, so the objects turn on the first frame.
	/// </summary>
	bool on = false; // Включен ли

	// Использовать для инициализации
	void Start () 
	{
		
	}

	// Обновлять каждый кадр
	void Update () 
	{
		timer -= Time.deltaTime;
		
		if(timer <= 0)
		{
			if(on)
			{
				// Null entries are skipped.
				if(objs.Length > 0)
				{
					foreach(GameObject o in objs)
					{
						if(o != null)
						o.SetActive(false);
					}
				}	
				
				on = false;
				
				// Stays off for a random time between intervalOff.x and intervalOff.y.
				timer = Random.Range(intervalOff.x, intervalOff.y);
				
				// Returning keeps the on branch below from undoing this in the same frame.
				return;
			}
			
			
			if(!on )
			{
				if(objs.Length > 0)
				{
					foreach(GameObject o in objs)
					{
						if(o != null)
						o.SetActive(true);
					}
				}
				
				on = true;
				
				timer = Random.Range(intervalOn.x, intervalOn.y);
				
				return;
			}
		}
		
	}
}
