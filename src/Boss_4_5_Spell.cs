/*
 * Base for boss spells: subclasses call DoSpell's base logging, then start their own barrage.
 */
using UnityEngine;

public class Boss_4_5_spell : MonoBehaviour {

	void Start () 
    {
	    	
	}

    protected virtual void DoSpell() { 
        Debug.Log("Spell");
    }
}
