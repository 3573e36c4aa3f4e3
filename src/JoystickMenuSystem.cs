/*
 * Gathers every JoystickButton in the scene and keeps the index of the highlighted one. W, A, S
 * and D move the highlight, and Space uses the highlighted button. The static system field is set
 * in Start, so JoystickButton.Move depends on this Start having run first.
 */
using UnityEngine;

public class JoystickMenuSystem : MonoBehaviour {

	public JoystickButton[] buttons;

	public static JoystickMenuSystem system;

	public int selected;

	public enum Direction{
		Left,
		Right,
		Up,
		Down
	}

	void Start () {
		system = this;
		GetButtons();
		// Highlights the first button that FindObjectsOfType returned, when there is one.
		if(buttons.Length > 0)
			Select(buttons[0]);
	}

	void GetButtons(){
		buttons = FindObjectsOfType<JoystickButton>();
	}

	/// <summary>
	/// Highlights the matching button and un-highlights all others; if the button is not in the
	/// array, all are deselected and selected keeps its old index.
	/// </summary>
	public void Select(JoystickButton button){
		for(int i = 0; i < buttons.Length; i++){
			if(buttons[i] == button){
				buttons[i].Select();
				selected = i;

			} else
				buttons[i].Deselect();
		}
	}

	void Move(Direction dir){
		buttons[selected].Move(dir);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.W))
			Move(Direction.Up);
		if(Input.GetKeyDown(KeyCode.S))
			Move(Direction.Down);
		if(Input.GetKeyDown(KeyCode.A))
			Move(Direction.Left);
		if(Input.GetKeyDown(KeyCode.D))
			Move(Direction.Right);

		if(Input.GetKeyDown(KeyCode.Space))
			buttons[selected].Use();

	}
}
