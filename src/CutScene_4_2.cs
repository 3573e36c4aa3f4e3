/*
 * Keeps two enemies hidden until DoBehaviour, which shows them, plays the hero's death animation
 * and reports a win after showBlackScreenTime seconds.
 */
using UnityEngine;

public class CutScene_4_2 : MonoBehaviour {

	public Enemy enemy1;
	public Enemy enemy2;

	public Transform point1;
	public Transform point2;

	public bool active;

	public float showBlackScreenTime;

	// Use this for initialization
	void Start () 
	{
		enemy1.gameObject.SetActive(false);
		enemy2.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!active)
			return;
	}

	public void DoBehaviour()
	{
		active=true;

		enemy1.gameObject.SetActive(true);
		enemy2.gameObject.SetActive(true);

		Hero.instance.PlayDieAnim();
		// Invoke finds Win by its name, so renaming that method breaks the delayed call.
		Invoke("Win", showBlackScreenTime);

	}

	void Win()
	{
		Game.instance.Win();
	}
}
