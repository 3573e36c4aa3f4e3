/*
 * Handles a breakable transformer that opens gates. DoTrick marks it broken and swaps its sprite
 * and the indicator's sprite. It optionally spawns an effect and starts openGates. openGates
 * raises the gates by gateSpeed each step until they pass their start height plus l. CloseGates
 * runs the reverse down to the start height. The trigger callbacks track the hero and claim or
 * release the hero's interactionObject.
 */
using UnityEngine;
using System.Collections;

public class Transformator_1_3 : MonoBehaviour {

	bool heroIn;

	public bool broken;
	public Sprite brokenSprite;
	public GameObject indicator;
	public Sprite onIndicator;
	public GameObject gates;
	public float l;
	public float gateSpeed;
	Vector3 gatesStartPos;
	public GameObject effect;

	void Start () {
		broken = false;
		gatesStartPos = gates.transform.position;
	}
	
	void DoTrick () {
		broken = true;
		GetComponent<SpriteRenderer>().sprite = brokenSprite;
		indicator.GetComponent<SpriteRenderer>().sprite = onIndicator;
		if(effect)
			Instantiate(effect, transform.position, Quaternion.identity);

		StartCoroutine("openGates");
	}

	IEnumerator openGates()
	{
		// The step size is fixed, so the gates can stop up to gateSpeed past the target: with l 3
		// and gateSpeed 2 they end 4 above start.
		while(gates.transform.position.y < gatesStartPos.y + l)
		{
			gates.transform.position += Vector3.up * gateSpeed;
			// Each step waits one frame's worth of seconds; the movement per step is not scaled by
			// time.
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	public void CloseGates()
	{
		StartCoroutine("closeGates");
	}

	IEnumerator closeGates()
	{
		while(gates.transform.position.y > gatesStartPos.y)
		{
			gates.transform.position -= Vector3.up * gateSpeed;
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.GetComponent<Hero>()){
			heroIn = true;
			Hero.instance.interactionObject = gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.GetComponent<Hero>()){
			heroIn = false;
			// Releases only its own claim, so another object's interaction stays.
			if(Hero.instance.interactionObject == gameObject)
				Hero.instance.interactionObject = null;
		}
	}

}
