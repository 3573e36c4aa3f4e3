using UnityEngine;

/// <summary>
/// Система обьекта кометы
/// </summary>
public class CometSpawn : MonoBehaviour 
{
	
	public GameObject cometPrefab; //Обьект кометы
	
	public GameObject enemy; // Враг
	
	public float angle = 20; // Угол
	
	public float time = 3; // Время
	
	void SpawnComet() // Спавн кометы
	{
		
		GameObject comet = Instantiate(cometPrefab, transform.position, Quaternion.identity) as GameObject; // Создание кометы по нужным координатам
		// Tilted by angle degrees so it comes in from the side.
		comet.transform.Rotate(Vector3.forward*angle); // Вращение
		// Moved 100 units along its tilted up axis, so the flight starts 100 units away.
		comet.transform.Translate(Vector3.up*100); // Распологается на определенном расстоянии
		
		
		// Set before Init, because spawning happens when the flight ends.
		comet.GetComponent<Comet>().enemyPrefab = enemy; // Префаб для врага
		
		comet.GetComponent<Comet>().Init(transform.position, time); // Инициализация
	}
	
	void DoBehaviour()
	{
		SpawnComet();
	}
	
}
