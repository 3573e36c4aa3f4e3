/*
 * Makes one entry of a keyboard-driven menu. It wraps a UI Button, a highlight object and links to
 * neighbouring entries. Select and Deselect show or hide the highlight. Use clicks the button with
 * a synthetic pointer event. Move asks the JoystickMenuSystem singleton to highlight the neighbour
 * in the given direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoystickButton : MonoBehaviour {

	public Button button;
	public GameObject graphics;
	/// <summary>
	/// Neighbours left empty in the Inspector test false below, so a move that way does nothing.
	/// </summary>
	public Directions dirs = new Directions();

	[System.Serializable]
	public class Directions{
		public JoystickButton right;
		public JoystickButton left;
		public JoystickButton up;
		public JoystickButton down;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Use(){
		EventSystem system = FindObjectOfType<EventSystem>();
		// The event is built from whatever EventSystem is found in the scene and carries no
		// position, so only the button's click handlers run.
		PointerEventData data = new PointerEventData(system);
		button.OnPointerClick(data);
	}

	public void Select(){
		graphics.SetActive(true);
	}

	public void Deselect(){
		graphics.SetActive(false);
	}

	public void Move(JoystickMenuSystem.Direction dir){
		switch(dir){
		case JoystickMenuSystem.Direction.Down:
			if(dirs.down)
				JoystickMenuSystem.system.Select(dirs.down);
			break;
		case JoystickMenuSystem.Direction.Up:
			if(dirs.up)
				JoystickMenuSystem.system.Select(dirs.up);
			break;
		case JoystickMenuSystem.Direction.Left:
			if(dirs.left)
				JoystickMenuSystem.system.Select(dirs.left);
			break;
		case JoystickMenuSystem.Direction.Right:
			if(dirs.right)
				JoystickMenuSystem.system.Select(dirs.right);
			break;
		}
	}

}
