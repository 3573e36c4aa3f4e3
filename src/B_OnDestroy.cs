using UnityEngine;

/// <summary>
/// Делает перевод при удалении объекта
/// </summary>
public class B_OnDestroy : MonoBehaviour 
{
	public GameObject target; // Целевой объект
	
	void OnDestroy()
	{
		if(target)
			target.transform.SendMessage("DoBehaviour");
	}
	
}
