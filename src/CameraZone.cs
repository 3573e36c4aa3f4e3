using UnityEngine;

/// <summary>
/// Событие для камеры
/// </summary>
public class CameraZone : MonoBehaviour {
	
	public Vector3 offset; // Оффсет для камеры
	public float camSpeed; // Скорость камеры
	
	bool on = false; // Включена ли
	
	float startZ; // Стартовая позиция
	
	// Использовать для инициализации
	void Start () {
	
		// Stored but not used further.
		startZ = Camera.main.transform.position.z;
	}
	
	// Обновлять каждый кадр
	void Update () 
	{
		if(on)
		{
			// Перемещается в позицию с оффсетом
			Camera.main.transform.GetComponent<CameraController>().SetOffset(Vector3.MoveTowards(Camera.main.transform.GetComponent<CameraController>().GetOffset(), offset, Time.deltaTime * camSpeed));
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.transform == Hero.instance.transform)
		{
			on = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D coll) 
	{
		if(coll.transform == Hero.instance.transform)
		{		
			// Leaving gives control back to hero following; the offset itself is not reset here.
			Camera.main.transform.GetComponent<CameraController>().EnableHeroFollowing();
			
			on = false;
		}
	}
}
