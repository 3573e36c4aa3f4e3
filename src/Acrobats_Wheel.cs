/*
 * Boss wheel that bounces between the points in a ballistic arc while spinning, and reports its
 * health to BossUI. JumpToPos fixes each arc's timing and velocities. Update then advances jumpT
 * and places the wheel with GetPosXAt and GetPosYAt. NextPoint moves on once the wheel is below
 * its target and jumpT is past 1. The index bounces at both ends, so with three points the order
 * is 0, 1, 2, 1, 0, 1. Whenever the damage taken since the last drop exceeds healthBarrier, every
 * prefab in drops is spawned.
 */
using UnityEngine;

public class Acrobats_Wheel : MonoBehaviour 
{
	public enum State
	{
		Idle, ReadyToJump, Jumping
	}

	public GameObject hitEffect;
	public float rotationSpeed;
	public int health;
	private int startHealth;
	public GameObject[] drops;
	private int dir = 1;
	private float jumpTime;
	private float jumpHeight;
	private Vector3 jumpTargetPos;
	private Vector3 jumpInitPos;
	private float jumpHeightDiff;
	private Vector2 jumpInitVel;
	private bool jumped;
	private float jumpT;
	public float jumpSpeed;
	public Transform[] points;
	public int currentPoint;
	public float height;
	public Vector3 effectOffset;
	private int currentDrop;
	public int healthBarrier;
	private int currentHealthDamage;
	public static Acrobats_Wheel instance;
	public State state;
	// Use this for initialization
	void Start () 
	{
		instance = this;
		startHealth = health;
		JumpToPos (points[0].position, height);
		BossUI.instance.EnableGUI();
	}

	void OnDamage()
	{
		Debug.Log("TakeDamage");
		foreach(GameObject go in drops)
		{
			GameObject gd = Instantiate(go, transform.position, Quaternion.identity) as GameObject;

			if (gd.GetComponent<DropAnim>())
				gd.GetComponent<DropAnim>().Push();
		}
	}

	void JumpToPos (Vector3 pos, float height)
	{
		jumpT = 0f;
		// jumpTime is how long a fall of height from rest takes. With gravity -9.81 and height
		// 4.905 it is 1, so the peak comes at 1 and the arc lands back at its start height at 2.
		jumpTime = Mathf.Sqrt (height / (-Physics.gravity.y / 2));
		jumpHeight = height;
		jumpInitPos = transform.position;
		jumpTargetPos = pos;
		// Positive when the target is higher than the wheel. GetPosYAt spreads it linearly over
		// the whole arc.
		jumpHeightDiff = -(transform.position.y - pos.y);
		float xDiff = -(transform.position.x - pos.x);
		jumpInitVel.x = xDiff / (jumpTime * 2);
		// Launching at g times jumpTime makes the vertical speed zero exactly at jumpTime, at the
		// given height.
		jumpInitVel.y = -Physics.gravity.y * jumpTime;
		state = State.Jumping;
	}

	float GetPosXAt (float t, float initVelx, Vector3 initPos)
	{
		// Linear, so x reaches the target at two jumpTime, as the y arc does.
		float x = initVelx * t;
		x += initPos.x;
		return x;
	}

	float GetPosYAt (float t, float initVel, Vector3 initPos, float heightDiff)
	{
		float y = initVel * t + (.5f * Physics.gravity.y * (t * t));
		y += initPos.y;
		
		// At t equal to twice jumpTime this adds the full difference, and the parabola term is
		// back to zero, so y ends on the target.
		y += heightDiff * (t / (jumpTime * 2));
		
		return y;
	}
	// Update is called once per frame
	void Update () 
	{
		DoStates();
	}

	void DoStates()
	{
		switch (state)
		{
		case State.Idle:
			break;
		case State.Jumping:
			jumpT += Time.deltaTime * jumpSpeed;
			// The jump is cut short at the first frame after jumpT passes 1 on which the target is
			// above the wheel, not when the arc completes.
			if(points[currentPoint].position.y > transform.position.y && jumpT > 1f)
				NextPoint ();
			ProcessJump();
			transform.Rotate (Vector3.forward * rotationSpeed * -dir * Time.deltaTime);
			break;
		case State.ReadyToJump:
			break;
		}
	}

	void NextPoint()
	{
		SpawnEffect ();

		currentPoint += dir;
		
		// Passing either end reverses dir and steps back inward. This needs at least two points.
		if(currentPoint < 0)
		{
			dir = -dir;
			currentPoint = 1;
		}

		if(currentPoint == points.Length)
		{
			dir = -dir;
			currentPoint = points.Length - 2;
		}

		JumpToPos (points[currentPoint].position, height);
	}

	void SpawnEffect()
	{
		Instantiate (hitEffect, transform.position + effectOffset, Quaternion.identity);
	}

	void TakeDamageWorld(int damage)
	{
		health -= damage;
		currentHealthDamage += damage;
		// With healthBarrier 5, hits of 3 and then 3 give 6, which is over 5, so drops spawn and
		// the count restarts at 0.
		if(currentHealthDamage > healthBarrier)
		{
			currentHealthDamage = 0;
			OnDamage();
		}
		BossUI.instance.SetHPBar(health,startHealth);
		if(health <= 0)
			Die();
	}

	void Die()
	{
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so this call still runs.
		BossUI.instance.DisableGUI();
	}

	void ProcessJump ()
	{
		Vector3 nextPos = new Vector3();
		nextPos.x = GetPosXAt(jumpT,jumpInitVel.x,jumpInitPos);
		nextPos.y = GetPosYAt (jumpT, jumpInitVel.y, jumpInitPos, jumpHeightDiff);
		nextPos.z = transform.position.z;
		transform.position = nextPos;
	}
}
