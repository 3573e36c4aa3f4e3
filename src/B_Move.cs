/*
 * Moves the object toward targetPos when DoBehaviour starts Do. With loop set, dir flips so the
 * next run heads back to the position saved in Awake. A run steps at a fixed rate or along a
 * smoothed blend, may play a looped move sound whose pitch follows speed, and on arrival may play
 * a stop sound, sends DoBehaviour to onEnd and may destroy the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Двигает объект от точки А до точки Б
/// </summary>
public class B_Move : MonoBehaviour 
{

	public Vector3 targetPos; // Целевая позиция
	
	public float speed; // Скорость

	public float pitchMult = 1f; // Высота звука

	public bool loop; // Как часто происходитъ событие

	Vector3 startPos; // Начальная позиция

	int dir;
	
	public bool destroyOnEnd; // Уничтожается ли в конце

	public AudioClip startSound; // Звук в начале
	public AudioClip moveSound; // Звук в движении
	public AudioClip stopSound; // Звук в остановке
	
	public bool smooth; // Плавность
	public bool pitch; // Высота звука
	
	Vector3 vel;
	Vector3 lastPos;
	
	SoundMod mod;

	public GameObject onEnd; // Событие в конце
	
	
	void Awake () 
	{
		startPos = transform.position;
		dir = 1;
		lastPos = transform.position;
		mod = GetComponent<SoundMod>();
	}

	// Процесс
	IEnumerator Do()
	{
		
		// Start and move sounds need an AudioSource, a move clip and a SoundMod together, and the
		// SoundMod supplies the playback range.
		if(audio && moveSound && mod)
		{
			
			if(startSound)
			{
				SoundSystem.PlayOnce(startSound, transform.position, mod.range);
			}
			
			audio.clip = moveSound;
			audio.Play();
			
			audio.loop = true;
		}
		
		float t = 0;
		float dist = 0;
		
		if(pitch)
			audio.pitch = 0;
		
		if(dir == 1)
		{
			
			dist = Vector3.Distance(transform.position, targetPos);
			
			while(dist > 0.2f)
			{
				lastPos = transform.position;
				
				dist = Vector3.Distance(targetPos, transform.position);
				
				// With smooth, t rises by speed/10 per second, so speed 2 finishes the blend in 5
				// seconds; without smooth, each step covers speed*10 units per second.
				t+=(Time.deltaTime * (speed / 10f));
				
				t = Mathf.Clamp(t, 0, 1);
				
				if(!smooth)
					transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed * 10f);
				
				else
					transform.position = Vector3.Lerp(startPos, targetPos, BezierBlend(t));
				
				
				yield return new WaitForFixedUpdate();
				
				// Velocity is the step's displacement times 10, and the pitch eases toward its
				// length times pitchMult.
				vel = transform.position - lastPos;
				vel *= 10;

				if(pitch)
					audio.pitch = Mathf.Lerp(audio.pitch, vel.magnitude * pitchMult, Time.deltaTime);
			}

		}
		else
		{	
			dist = Vector3.Distance(transform.position, startPos);

			while(dist > 0.2f)
			{
				
				lastPos = transform.position;
				
				t += (Time.deltaTime * (speed / 10f));
				t = Mathf.Clamp(t, 0, 1);

				dist = Vector3.Distance(startPos, transform.position);

				if(!smooth)
					transform.position = Vector3.MoveTowards(transform.position, startPos, Time.deltaTime * speed*10f);
				
				else
					transform.position = Vector3.Lerp(targetPos, startPos, BezierBlend(t));
				
				yield return new WaitForFixedUpdate();
				
				vel = transform.position - lastPos;
				vel *= 10;
				
				if(pitch)
					audio.pitch = Mathf.Lerp(audio.pitch, vel.magnitude  * pitchMult, Time.deltaTime);
			}
			
		}
		
		if(audio && stopSound && mod)
		{
			SoundSystem.PlayOnce(stopSound, transform.position, GetComponent<SoundMod>().range);
			
			audio.Stop();
		}
		
		if(onEnd)
			onEnd.transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
		
		
		if(destroyOnEnd)
			Destroy(gameObject);
		
		if(loop)
		{
			// Flipping dir makes the next run head back toward startPos, so a looping object
			// shuttles between the two points.
			dir = -dir;
			Repeat();
		}
	}
	
	// Повторение
	void Repeat()
	{
		StopCoroutine(Do());
		StartCoroutine(Do());
	}
	
	/// <summary>
	/// Smoothstep curve that eases in and out of both ends: t 0.25 gives 0.15625 and t 0.5 gives
	/// 0.5.
	/// </summary>
	float BezierBlend (float t)
	{
		return t * t * (3f - 2f * t);
	}

	// Обновлять каждый кадр
	void Update () 
	{
	
	}
	
	public void DoBehaviour()
	{
		StartCoroutine("Do");
	}
}
