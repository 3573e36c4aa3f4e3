/*
 * While the hero's collider is inside the trigger, shows the GUIManager's fakeButton and wires its
 * click to Activate. Activate sends DoBehaviour to target and hides the button; leaving the
 * trigger hides it and removes every listener. With once set, only the first activation counts.
 */
using UnityEngine;

public class FakeButtonZone : MonoBehaviour {

	public GameObject target;
	
	public bool once;
	bool used;

	void OnTriggerEnter2D( Collider2D col )
	{
		if ( used && once )
		{
			return;

		}
		if ( col == Hero.instance.collider2D && GUIManager.instance.fakeButton )
		{
			GUIManager.instance.fakeButton.gameObject.SetActive( true );
			// A listener is added on each entry; clearing them on exit keeps repeated entries from
			// stacking calls to Activate.
			GUIManager.instance.fakeButton.onClick.AddListener( delegate {Activate( ); } );
		}
	}
	
	void Activate()
	{
		if ( used && once )
		{
			return;

		}
		Debug.Log("Activated" );
		used = true;
		target.transform.SendMessage( "DoBehaviour" );
		GUIManager.instance.fakeButton.gameObject.SetActive( false );

	}
	
	void OnTriggerExit2D( Collider2D col )
	{
			if ( col == Hero.instance.collider2D && GUIManager.instance.fakeButton )
			{
				GUIManager.instance.fakeButton.gameObject.SetActive( false );
				GUIManager.instance.fakeButton.onClick.RemoveAllListeners();
			}
	}
}
