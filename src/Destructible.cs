using UnityEngine;

/// <summary>
/// Разрушаемый обьект
/// </summary>
public class Destructible : MonoBehaviour 
{
    public GameObject effect; // Эффект разрушения

    // Задоры, которые выпадают при разрушении
    [System.Serializable]
    public class Drop
    {
        public int Count; // Количество обьектов
        public GameObject obj; // Обьект

    }
	
		public Drop[] drops; // Массив дропа


	public GameObject destroyObjectEvent; // Активация обьекта при разрушении

	public Vector3 spawnOffset; // Оффсет спавна

    // Разрушение при получении урона
    public void TakeDamageWorld(int dam)
    {

        TombStoneTrigger tr = gameObject.GetComponent<TombStoneTrigger>();

        if (tr)
            tr.OnInitTrigger();
			
		// Sent before Destroy, so the message goes while the object still exists.
		if(destroyObjectEvent)
			destroyObjectEvent.transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
			
        // Destroy is delayed to frame end, so position and rotation are still readable below.
        Destroy(gameObject);
			
			
        if(effect != null)
        Instantiate(effect, transform.position, Quaternion.identity); // Эффект разрушения

        // Выпадает количество обьекта после разрушения
        foreach (Drop d in drops)
        {
            for (int i = 0; i < d.Count; i++)
            {
                
								// Drops spread randomly within 3 units on the plane.
								Vector3 off = Random.insideUnitSphere * 3;
								off.z = 0;
                GameObject g = Instantiate(d.obj, transform.position + off + spawnOffset, transform.rotation) as GameObject;

                if (g.rigidbody2D)
                    g.rigidbody2D.AddTorque(Random.Range(5, -5), ForceMode2D.Impulse);
            }

        }
    }
}
