using UnityEngine;

// Меняет цвет объекта
public class ColorChanger : MonoBehaviour 
{
	Color startColor; // Начальный цвет собьекта

    public Color hitColor = Color.red; // Цвет удара

		public GameObject[] connectedObjects; // Массив соединенных обьектов
		
    float t = 1; // T

    public bool canBeDamaged = true; // получает ли урон

    void TakeDamageWorld(int dam)
    {
        if (!canBeDamaged) 
            return; // Выходим если урон не получен

        if (GetComponent<SpriteRenderer>())
            GetComponent<SpriteRenderer>().color = hitColor; // Устанавливается цвет для спрайта

        // t runs from 0 to 1 at 2 per second, so the fade takes 0.5 s.
        t = 0; // T = 0
    }
	
	// Использовать для инициализации
	void Start () 
	{
		// Without a SpriteRenderer the fade returns to white.
		if(GetComponent<SpriteRenderer>())
			startColor = GetComponent<SpriteRenderer>().color;
		else
			startColor = Color.white;
	}

	// Обновлять каждый кадр
	void Update () 
	{
        // Установление цвета для спрайта
        if (GetComponent<SpriteRenderer>())
            GetComponent<SpriteRenderer>().color = Color.Lerp(hitColor, startColor, t);
			
				// Если соединенны обьекты
				if(connectedObjects.Length > 0)
				{
					// Устанавливается цвет удара
					foreach(GameObject o in connectedObjects)
						if(o.GetComponent<SpriteRenderer>())
							o.GetComponent<SpriteRenderer>().color = Color.Lerp(hitColor, startColor, t);
				}

        // Clamped so t stays at 1 and the colour at startColor afterwards.
        t += Time.deltaTime * 2;

        t = Mathf.Clamp(t, 0, 1);
	}
}
