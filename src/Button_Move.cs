using UnityEngine;

/// <summary>
/// Обьект, который двигает другой обьект
/// </summary>
public class Button_Move : MonoBehaviour 
{

	public B_Move obj; // Целевой обьект

	public float useDist; // Дистанция для действия

	public Sprite onSprite; // Спрайт для включения

	public GameObject targetObj; // Целевой обьект


	public bool once; // Единоразовое использование
	bool used; // Использован ли


	public Vector3 pos; // Относительная позиция

	// Использовать для инициализации
	void Start () 
	{

	}
	

	void Update () 
	{

		// The hero is offered this object while within useDist; it is cleared only if it is still
		// the current one, so another nearby object is not wiped out.
		if(Vector2.Distance(Hero.instance.transform.position, transform.position) <= useDist)
		{
			Hero.instance.interactionObject = gameObject;	
		}
		else
		if(Hero.instance.interactionObject == gameObject)
		{
			Hero.instance.interactionObject = null;
		}

	}
	
	
	/// <summary>
	/// DoTrick comes from the hero's interaction; once limits it to the first use.
	/// </summary>
	void DoTrick()
	{
		if(once && used)
			return;
		
		if(onSprite)
			GetComponent<SpriteRenderer>().sprite = onSprite;

		if(obj)
		{
			// pos is a world position despite its name, since B_Move moves towards targetPos
			// directly.
			obj.targetPos = pos;

			obj.DoBehaviour();
		}
				
		used = true;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, useDist);
	}
}
