/*
 * Wobbles about the z axis with a swing that fades after each hit, and ejects a can on each
 * TakeDamageWorld until none remain.
 */
using UnityEngine;

public class KoolCatMachine : MonoBehaviour {
	private float force;
	public float rotateSpeed;
	public float rotatePower;
	public Vector3 forceCan;
	public GameObject canPrefab;
	public Transform point;
	
	public int cansCount;
	
	public GameObject glowIndicator;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// force falls by one per second and is clamped to 0.01..1, so the wobble fades to nearly
		// nothing about a second after a hit.
		force -= Time.deltaTime;
		force = Mathf.Clamp(force,0.01f,1f);
		
		float angle = Mathf.PingPong(Time.time*rotateSpeed,rotatePower*force);
		// This halves the PingPong value; e.g. rotatePower 20 at force 1 swings 0..20, which
		// becomes 0..10 degrees.
		angle -= angle/2;

		transform.eulerAngles = Vector3.zero + Vector3.forward*angle;
	}
	
	/// <summary>
	/// A hit resets force to full; the glow turns off once cansCount reaches zero, even if it was
	/// already zero.
	/// </summary>
	void TakeDamageWorld(int count){
		GameObject go;
		force = 1;
		if(cansCount>0){
			cansCount--;
			go = Instantiate(canPrefab,point.position,point.rotation) as GameObject;
			go.rigidbody2D.AddForce(forceCan,ForceMode2D.Impulse);
		}
		if(cansCount==0&&glowIndicator){
			glowIndicator.SetActive(false);
		}
		
	}
}
