using UnityEngine;

/// <summary>
/// Base for boss spells; subclasses call it from Start to begin their pattern.
/// </summary>
public class Boss_4_5_spell : MonoBehaviour {

    protected virtual void DoSpell() { 
    }
}
