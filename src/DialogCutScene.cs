/*
 * Plays a scripted two-speaker dialog when another object sends it DoBehaviour: it hides the HUD,
 * shows the dialog panel, clears both speakers' lines and shows the first message. Each left click
 * then shows the next message in order. A click after the last message, or Escape at any point,
 * runs End, which forwards DoBehaviour to endObject, restores the HUD and deactivates this object.
 */
using UnityEngine;

public class DialogCutScene : MonoBehaviour
{
	[System.Serializable]
	public class message
	{
		public int character = 1;
		public string text = "Text";
	}
	
	public message[] messages;

	/// <summary>
	/// Index of the next message to show; NextMessage increments it after displaying, so it also
	/// counts the messages already shown.
	/// </summary>
	public int currentMessage;

	bool active;

	public GameObject endObject;


	void DoBehaviour()
	{
		GUIManager.instance.HideHud( );
		DialogSystem.instance.Show( );
		active = true;
		SetText( 1, string.Empty );
		SetText( 2, string.Empty );
		NextMessage( );
		
	}
	
	void Update () 
	{
		if ( Input.GetMouseButtonDown( 0 ) && active )
		{
			// Once currentMessage equals messages.Length every message has been shown, so this
			// click ends the scene.
			if ( currentMessage < messages.Length )
			{
				NextMessage( );
			}
			else
			{
				End( );
			}
			
		}
		
		// Escape skips the running scene from any point. It also runs End, so endObject still gets
		// triggered.
		if ( Input.GetKeyDown( KeyCode.Escape ) && active )
		{
			End( );
		}
		

	}
	
	public void End()
	{
		if ( endObject )
		{
			endObject.transform.SendMessage( "DoBehaviour" );
		}
		
		DialogSystem.instance.Hide( );
		GUIManager.instance.ShowHud( );
		
		this.gameObject.SetActive( false );
	}
	
	
	void NextMessage()
	{
		DialogSystem.instance.SetMessage( messages[ currentMessage ].text, messages[ currentMessage ].character );
		// Clears the other speaker's line so only the current speaker's text is visible; any
		// character value other than 1 clears speaker 1.
		if ( messages[ currentMessage ].character == 1 )
		{
			SetText( 2, string.Empty );
		}
		else
		{ 
			SetText( 1, string.Empty );
		}
		currentMessage++;

	}
	
	void SetText( int character, string text )
	{
		DialogSystem.instance.SetMessage( text, character );
	}
	
}
