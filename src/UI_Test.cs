using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Test : MonoBehaviour {

	public Button button;
	public EventSystem system;
	public PointerEventData data;

	void Start () {

		// The event data is built before the system is found, with the serialized value.
		data = new PointerEventData(system);

		system = FindObjectOfType<EventSystem>();

		button.OnPointerClick(data);
	}
	
	void Update () {
	}
}
