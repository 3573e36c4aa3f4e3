/*
 * At start, enables the phone layout objects and gives its joystick sensor, health bar and energy
 * bar to GUIManager before calling SetSensors. The screen ratio is only logged, and the tablet set
 * is not touched here.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceSwitcher : MonoBehaviour {
	[System.Serializable]
	public class Tablet
	{
		public GameObject[] objs;
		public GameObject joystickSensor;
		public RectTransform healthBar;
		public Image energyBar;
	}
	[System.Serializable]
	public class Phone
	{
		public GameObject[] objs;
		public GameObject joystickSensor;
		public RectTransform healthBar;
		public Image energyBar;
	}

	public Tablet tablet;
	public Phone phone;
	// Use this for initialization
	void Start () {
		float height = Screen.height;
		float width = Screen.width;
		float ratio = height / width;
		Debug.Log("Ratio : "+ratio);
			foreach(GameObject obj in phone.objs)
			{
				obj.SetActive(true);
			}
			// SetSensors is called only after all three fields are assigned.
			GUIManager.instance.leftSideSensor = phone.joystickSensor;
			GUIManager.instance.healthBar = phone.healthBar;
			GUIManager.instance.energyBar = phone.energyBar;
			GUIManager.instance.SetSensors();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
