using UnityEngine;

/// <summary>
/// Base timed effect; subclasses reuse time and timer.
/// </summary>
public class Buff : MonoBehaviour 
{
    public float time;
    protected float timer;

    public GameObject unit;
	// Use this for initialization
	void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
	
	}
}
