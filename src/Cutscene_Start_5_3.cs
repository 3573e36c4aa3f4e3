using UnityEngine;

public class Cutscene_Start_5_3 : MonoBehaviour
{
	public float speed;

	/// <summary>
	/// Speed and points are set in the inspector; this class has no behaviour of its own.
	/// </summary>
	public Transform points;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
