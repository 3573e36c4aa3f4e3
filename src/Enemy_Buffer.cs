/*
 * Spawns an optional effect as its own child on start. ApplyBuffs places a copy of buffPrefab
 * under the hero, where buff scripts read their target from their parent.
 */
using UnityEngine;

public class Enemy_Buffer : MonoBehaviour 
{
    public GameObject buffPrefab;
    public GameObject effect;

	void Start () 
    {
        if (effect)
        {
            GameObject eff = Instantiate(effect, transform.position, Quaternion.identity) as GameObject;
            eff.transform.parent = transform;
        }
	
	}

    void ApplyBuffs()
    {
        if (buffPrefab)
        {
            GameObject buff = Instantiate(buffPrefab, Hero.instance.transform.position, Quaternion.identity) as GameObject;
            buff.transform.parent = Hero.instance.transform;
        }
    }
}
