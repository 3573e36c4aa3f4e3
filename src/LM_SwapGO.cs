/*
 * Toggles both objects' active states on each DoBehaviour; GO2 starts inactive, so the two
 * alternate.
 */
using UnityEngine;

public class LM_SwapGO : MonoBehaviour {

	public GameObject GO1;
	public GameObject GO2;
	// Use this for initialization
	void Start () 
	{
		GO2.SetActive( false );
	}
	
	void DoBehaviour()
	{
		GO1.SetActive( !GO1.activeSelf );
		GO2.SetActive( !GO2.activeSelf );
	}
}
