/*
 * Base class for heart-shaped boss targets whose scale pulses with the loudness of their own
 * audio. Each frame it measures the output's RMS and eases the pitch back to its starting value.
 * It also registers once with HeartsUI, so its health joins the shared bar. TakeDamageWorld lowers
 * health, raises the pitch, spawns hit effects and refreshes the bar. At zero health, it plays a
 * long explosion sequence while a camera coroutine pans to the heart and back to the hero, then
 * calls the overridable Died hook.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Heart_2_5 : MonoBehaviour {

	float rmsValue;
	float dbValue;

	/// <summary>
	/// The amplitude that counts as 0 dB.
	/// </summary>
	float refValue = 0.1f;
	public float volume = 2f;

	int qSamples = 1024;
	float[] samples;

	Vector3 startScale;

	public int health;

	public GameObject[] explosions;
	public GameObject BigEffect;

	float startPitch;
	public bool canBeDamaged = false;
	public bool active;
	public int startHealth;
	bool dying;
	bool healthAdded;

	public bool blockMovement = true;

	protected virtual void Start () {
		canBeDamaged = true;
		startScale = transform.localScale;
		// GetOutputData needs a power-of-two buffer length; this length sets how many samples are
		// read each frame.
		samples = new float[qSamples];
		startPitch = audio.pitch;
		startHealth = health;
	}

	protected virtual void GetVolume ()
	{
		audio.GetOutputData(samples, 0);

		float total = 0;
		for (int i = 0; i < qSamples; i++)
		{
			total+=samples[i]*samples[i];
		}
		// Samples alternating 0.2 and -0.2 give a total of 1024 × 0.04 = 40.96, and sqrt(40.96 /
		// 1024) = 0.2.
		rmsValue = Mathf.Sqrt(total/qSamples);

		// 20 × log10(0.2 / 0.1) is about 6 dB. Silence gives the log of zero, which is negative
		// infinity, and is clamped to -160.
		dbValue = 20*Mathf.Log10(rmsValue/refValue);
		if (dbValue < -160) 
		{
			dbValue = -160;
		}
	}

	protected virtual void Update () {

		if(!Hero.instance)
			return;
		// Registration waits until HeartsUI exists and runs only once, after Start has set
		// startHealth.
		if(!healthAdded && HeartsUI.instance)
		{
			HeartsUI.instance.AddHeartHealth(this);
			healthAdded=true;
		}

		GetVolume();
		audio.pitch=Mathf.MoveTowards(audio.pitch, startPitch, Time.deltaTime);

		// With volume 2 and an RMS of 0.2, each axis grows by 0.4 over its starting scale.
		transform.localScale = startScale + Vector3.one*(rmsValue)*volume;

		// Requires a ColorChanger component on the same object.
		GetComponent<ColorChanger>().canBeDamaged = canBeDamaged;

		if(active)
		{
			float HPOwn = (float)health/(float)startHealth;
		}
	}

	protected virtual void TakeDamageWorld(int dam)
	{
		// dying blocks damage once death has begun, so Die and the cutscene start only once.
		if(!canBeDamaged || dying)
			return;
		
		health-=dam;
		// Pitch jumps to 3, and Update eases it back at 1 per second, so a starting pitch of 1
		// returns in two seconds.
		audio.pitch=3f;

		active=true;

		HeartsUI.instance.UpdateHP(dam);
	
		StartCoroutine(Hit());
		
		if(health<=0)
		{
			dying=true;
			StartCoroutine(Die());
		}
	}
	IEnumerator Hit()
	{
		for(int i=0;i<5;i++)
		{
			// Hit effects appear around a point 3 units to the right of the hero, not at the
			// heart.
			GameObject effect=Instantiate(explosions[Random.Range(0, explosions.Length)], Hero.instance.transform.position+Vector3.right*(3)+Random.insideUnitSphere*2, Quaternion.identity) as GameObject;
			Destroy(effect, 2.9f);

			yield return new WaitForSeconds(0.03f);		
		}
	}
	IEnumerator Die()
	{
		StartCoroutine(CutScene());
		for(int i=0;i<100;i++)
		{
			GameObject effect = Instantiate(explosions[Random.Range(0, explosions.Length)], transform.position+Random.insideUnitSphere*5f, Quaternion.identity) as GameObject;
			Destroy(effect, 2.9f);
			
			yield return new WaitForSeconds(0.03f);		
		}
		GameObject effect2 = Instantiate(BigEffect, transform.position+Random.insideUnitSphere*5f, Quaternion.identity) as GameObject;
		Destroy(effect2, 2.9f);

		// The heart is only hidden here; the object is destroyed at the end of CutScene.
		GetComponent<SpriteRenderer>().enabled=false;

		Died();
	}

	public virtual void Died()
	{

	}

	IEnumerator CutScene()
	{
		Camera.main.GetComponent<CameraController>().lookAtPlayer=false;

		Vector3 pos=Camera.main.transform.position;
		pos.x=transform.position.x;
		pos.y=transform.position.y;

		if(blockMovement)
			Hero.instance.blockMovement=true;

		// The distance is measured in x and y only, while pos keeps the camera's own z.
		while(Vector2.Distance(Camera.main.GetComponent<CameraController>().lookPoint, pos)>1)
		{
			Camera.main.GetComponent<CameraController>().lookPoint=Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime*5);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(3);

		pos.x=Hero.instance.transform.position.x;
		pos.y=Hero.instance.transform.position.y;

		while(Vector2.Distance(Camera.main.GetComponent<CameraController>().lookPoint, pos)>1)
		{
			// The target is recomputed each frame, because the hero may move, and it includes the
			// camera controller's offset.
			pos.x=Hero.instance.transform.position.x;
			pos.y=Hero.instance.transform.position.y;
			pos+=Camera.main.GetComponent<CameraController>().offset;
			Camera.main.GetComponent<CameraController>().lookPoint=Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime*5);
			yield return new WaitForEndOfFrame();
		}
		// Hero control and camera following return only after the camera is back within 1 unit.
		Hero.instance.blockMovement=false;
		Camera.main.GetComponent<CameraController>().lookAtPlayer=true;

		Destroy(gameObject);
	}
}
