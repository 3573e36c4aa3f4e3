using UnityEngine;
using System.Collections.Generic;

public class KillTo : MonoBehaviour {

	public GameObject obj;
	public List< GameObject > toKill = new List< GameObject >( );
	// Use this for initialization
	void Start () 
	{
	
	}
	
	bool Check()
	{
		// Removing at i skips the next element. Any nulls it misses are removed on a later call.
		for ( int i = 0; i < toKill.Count; i ++ )
		{
			if ( toKill[ i ] == null )
			{
				toKill.RemoveAt( i );
			}
		}
		if ( toKill.Count == 0 )
		{
			return true;
		}
		return false;
	}
	
	void FixedUpdate () 
	{
		// Once every object is gone, DoBehaviour is sent once.
		if ( Check( ) )
		{
			obj.transform.SendMessage( "DoBehaviour" );
			enabled = false;
		}
	}
}
