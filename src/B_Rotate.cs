using UnityEngine;

/// <summary>
/// Вращается объект
/// </summary>
public class B_Rotate : MonoBehaviour {
	
	
	public Vector3 speed; // Скорость
	
	public bool rotate; // Активация поворота
	
	Quaternion startRot; // Начальная позиция
	
	// Использовать для инициализации
	void Start () 
	{
		startRot = transform.rotation;
	}

	// Обновлять каждый кадр
	void Update () 
	{

		if(rotate)
			transform.Rotate(speed * Time.deltaTime);
	}
	
	void DoBehaviour()
	{
		// Activation is one way; there is no message to stop it.
		rotate = true;
	}
}
