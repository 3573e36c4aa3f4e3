using UnityEngine;

/// <summary>
/// Передает урон другому обьекту
/// </summary>
public class DamageTransitor : MonoBehaviour 
{
	public GameObject go; // Целевой обьект

	// Использовать для инициализации
	void Start () 
	{
	}

	// Передача урона
	void TakeDamageWorld(int dam)
	{
		// A missing go throws here.
		go.SendMessage("TakeDamageWorld", dam, SendMessageOptions.DontRequireReceiver);
	}
}
