/*
 * On Start, clicks the assigned button once with a pointer event built from the scene's
 * EventSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Test : MonoBehaviour {

	public Button button;
	public EventSystem system;
	public PointerEventData data;

	void Start () {

		system = FindObjectOfType<EventSystem>();

		data = new PointerEventData(system);

		button.OnPointerClick(data);
	}
	
	void Update () {
	}
}
