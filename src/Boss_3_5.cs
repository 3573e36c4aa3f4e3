/*
 * Runs a boss fight with two fists and two eye lasers. Update drives it through ProccessPhases,
 * alongside a chain of coroutines. After the opening cut scene sets hitting, idle fists strike
 * random spots. Once hitCount passes 6, DoPhase1 slams both fists inward, DoPhase2 sweeps the
 * lasers across and back, and DoPhase3 spawns enemies before strikes resume. The first time health
 * reaches zero, MegaHit makes both fists slam together, and two landed mega slams end the first
 * stage: the boss sinks, health refills, and the next time health reaches zero it explodes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Boss_3_5 : MonoBehaviour {

	public int FistDamage;
	public int LaserDamage;

	/// <summary>
	/// Set in Start. The fists read fistUpOffset, groundOffset, groundY and startPos through it and
	/// report their hits back through it.
	/// </summary>
	public static Boss_3_5 instance;

	/// <summary>
	/// Update recomputes this each frame as startGroundOffset minus laughOffset, while
	/// ProccessMovement adds laughOffset to the boss height, so position.y + groundOffset stays the
	/// same while the boss laughs.
	/// </summary>
	public float groundOffset;
	public float fistUpOffset;


	public int globalPhase = 0;

	public Boss_3_5_Fist rightFist;
	public Boss_3_5_Fist leftFist;

	public Transform laser1;
	public Transform laser2;
	private Vector3 laserPoint;
	public float lasersOffset;
	public float laserSpeed;
	public float laserPathLenght;
	private Vector3 laserTarget;
	public GameObject laserEffect;
	private GameObject eff1;
	private GameObject eff2;
	private GameObject fire1;
	private GameObject fire2;
	public int hitCount = 0;
	public bool hitting = false;

	public GameObject groundPlane;

	private int megaHits = 0;

	private int readyFists = 0;

	public Vector3 startPos;

	public float speed;
	public float l;
	public float yPosOffset;

	private bool canLaserDamage;

	public int maxHP;

	public Image hpBar;

	[System.Serializable]
	public class Phase1 {
		public int hits;
		public float offset;
		public int health;
	}

	[System.Serializable]
	public class PhaseEnemies {
		public GameObject[] enemies;
		public int spawnCount;
		public float waitTime;

		public GameObject[] spawnPoints;
	}

	public Phase1 phase1;

	public PhaseEnemies phaseEnemies;

	private bool megaHit = false;

	private bool kill = false;

	public GameObject[] explosions;

	private bool dead = false;

	public GameObject[] floors;

	public GameObject fireEffect;

	public AudioClip[] sounds;

	private int qSamples = 1024;	// array size
	private float refValue = 0.1f; // RMS value for 0 dB 
	private float rmsValue;
	private float dbValue;
	private float[] samples;

	public float laughMult = 2f;

	private float laughOffset = 0;

	/// <summary>
	/// Reads the AudioSource's current output into samples, which Laugh allocates first, and stores
	/// the root mean square. dbValue is that level relative to refValue, floored at -160 so that
	/// silence does not give negative infinity.
	/// </summary>
	protected virtual void GetVolume() {
		audio.GetOutputData(samples, 0); //Get data
		float sum = 0;
		for (int i = 0; i < qSamples; i++) {
			sum += samples[i] * samples[i];
		}
		rmsValue = Mathf.Sqrt(sum / qSamples);
		dbValue = 20 * Mathf.Log10(rmsValue / refValue);
		if (dbValue < -160)
			dbValue = -160;
	}

	private float startGroundOffset;

	private bool laughting = false;

	private float laughTimer = 0f;

	private void Start() {
		groundY = 549f; // Нижняя точка босса, после нее - падение. 
		instance = this;
		laser1.gameObject.SetActive(false);
		laser2.gameObject.SetActive(false);
		startPos = transform.position;
		phase1.health = maxHP;
		Invoke("StartLaugh", Random.Range(5, 10));
		startGroundOffset = groundOffset;


		StartCoroutine(startCutScene());

		eyesStartPos[0] = eyes[0].transform.localPosition;
		eyesStartPos[1] = eyes[1].transform.localPosition;
	}

	private bool waiting = false;
	public GameObject[] projectors;
	public Renderer blackScreen;

	public AudioClip fightSound;

	/// <summary>
	/// Fades foreBlackScreen out at a quarter of alpha per second, about four seconds, and starts
	/// the projectors once at the halfway point. hitting stays false until five seconds after the
	/// fade, so ProccessPhases starts no strikes before then.
	/// </summary>
	private IEnumerator startCutScene() {
		GetComponent<ColorChanger>().enabled = false;
		leftFist.GetComponent<ColorChanger>().enabled = false;
		rightFist.GetComponent<ColorChanger>().enabled = false;
		projectors[0].SetActive(false);
		projectors[1].SetActive(false);
		projectors[2].SetActive(false);
		Color col = new Color(0,0,0, 1);
		StartLaugh();

		bool proj = false;
		while (col.a > 0) {
			col.a -= Time.deltaTime / 4;
			foreBlackScreen.renderer.material.color = col;

			if (col.a < 0.5f && !proj) {
				proj = true;
				StartCoroutine(enableProjectors());
			}
			yield return new WaitForEndOfFrame();
		}

		col = Color.black;
		yield return new WaitForSeconds(5f);
		waiting = false;
		BossUI.instance.EnableGUI();
		hitting = true;
		GetComponent<ColorChanger>().enabled = true;
		leftFist.GetComponent<ColorChanger>().enabled = true;
		AudioSource.PlayClipAtPoint(fightSound, transform.position);
		rightFist.GetComponent<ColorChanger>().enabled = true;
	}

	/// <summary>
	/// Turns on the three projectors two seconds apart, lightening blackScreen to alpha 0.7, then
	/// 0.33, then 0.
	/// </summary>
	private IEnumerator enableProjectors() {
		Color col = Color.black;
		projectors[0].SetActive(true);
		col.a = 0.7f;
		audio.PlayOneShot(sounds[5]);
		blackScreen.renderer.material.color = col;
		
		yield return new WaitForSeconds(2f);
		projectors[1].SetActive(true);

		audio.PlayOneShot(sounds[5]);
		col.a = 0.33f;
		blackScreen.renderer.material.color = col;

		yield return new WaitForSeconds(2f);
		projectors[2].SetActive(true);
		
		audio.PlayOneShot(sounds[5]);
		col.a = 0f;
		blackScreen.renderer.material.color = col;

	}

	public GameObject[] eyes;
	public Vector3[] eyesStartPos;

	private void Update() {
		if (!waiting)
			ProccessPhases();
		ProccessMovement();
		BossUI.instance.SetHPBar(phase1.health, maxHP);
		groundOffset = startGroundOffset - laughOffset;
		laughTimer -= Time.deltaTime;

		heroXOffset = Hero.instance.transform.position.x - transform.position.x;
		foreach (SpriteRenderer r in blocks) {
			r.color = GetComponent<SpriteRenderer>().color;
		}

		if (!laserShoot)
			LookAt(heroXOffset);
		else
			LookAt(0);
	}

	public float heroXOffset;
	public float eyeMult;

	/// <summary>
	/// Moves each eye at one local unit per second toward its rest position plus an unbounded
	/// diagonal offset proportional to x. With x = 3 and eyeMult = 0.1, the targets are rest +
	/// (0.3, 0.1) for eye 0 and rest + (0.3, -0.1) for eye 1.
	/// </summary>
	private void LookAt(float x) {
		eyes[0].transform.localPosition = Vector3.MoveTowards(eyes[0].transform.localPosition, eyesStartPos[0] + (Vector3.up/3f + Vector3.right) * x * eyeMult, Time.deltaTime);
		eyes[1].transform.localPosition = Vector3.MoveTowards(eyes[1].transform.localPosition, eyesStartPos[1] + (-Vector3.up/3f + Vector3.right) * x * eyeMult, Time.deltaTime);
	}

	private void ProccessMovement() {
		// PingPong bobs the height between 0 and l; with speed 1 and l 2, it gives 1 at time 3.
		transform.position = startPos + Vector3.up * Mathf.PingPong(Time.time * speed, l) + Vector3.up * yPosOffset + Vector3.up * laughOffset;
	}

	private bool laserShoot = false;

	public SpriteRenderer[] blocks;

	public LayerMask laserMask;

	private void ProccessPhases() {
		if (dead)
			return;
		// The beams aim at laserPoint, spread by lasersOffset to each side, and raycast 100 units.
		// Enemies on a beam take damage every frame. The hero takes damage only while
		// canLaserDamage is set, and one hit clears it for both beams.
		if (laser1.gameObject.activeSelf) {
			Vector3 dir = laserPoint + lasersOffset * Vector3.right - laser1.transform.position;
			Vector3 dir2 = laserPoint - lasersOffset * Vector3.right - laser2.transform.position;
			laser1.transform.rotation = Quaternion.LookRotation(dir);
			laser2.transform.rotation = Quaternion.LookRotation(dir2);
			RaycastHit2D[] hits = Physics2D.RaycastAll(laser1.transform.position, dir, 100f, laserMask);

			foreach (RaycastHit2D hit in hits) {
				if (hit.collider) {
					if (hit.transform.GetComponent<Enemy>()) {
						hit.transform.GetComponent<Enemy>().TakeDamage(LaserDamage, gameObject);
					}
				
					if (hit.transform.GetComponent<Hero>()) {
						if (canLaserDamage) {
							canLaserDamage = false;
							hit.transform.GetComponent<Hero>().TakeDamage(LaserDamage);
						}
					}
				}
			}

			RaycastHit2D[] hits2 = Physics2D.RaycastAll(laser2.transform.position, dir2, 100f);

			foreach (RaycastHit2D hit in hits2) {
				if (hit.collider) {
					if (hit.transform.GetComponent<Enemy>()) {
						hit.transform.GetComponent<Enemy>().TakeDamage(LaserDamage, gameObject);
					}
					if (hit.transform.GetComponent<Hero>()) {
						if (canLaserDamage) {
							canLaserDamage = false;
							hit.transform.GetComponent<Hero>().TakeDamage(LaserDamage);
						}
					}
				}
			}
		}

		if (globalPhase == 0) {

			// megaHit latches, so the mega hit starts only once. Stopping all coroutines cuts
			// whatever attack phase is running.
			if (phase1.health <= 0 && !megaHit) {
				megaHit = true;
				StopAllCoroutines();
				StopLasers();
				StartCoroutine(MegaHit());
			}

			if (megaHits >= 2) {
				EndPhase1();
			}


			// Every StartHit adds to hitCount. Right targets fall between 2.5 and 16, left ones
			// between -16 and -2.5.
			if (hitting && phase1.health > 0) {
				if (!rightFist.Hitting()) {
					rightFist.StartHit(Random.Range(2.5f, 16f), true);
				}

				if (!leftFist.Hitting()) {
					leftFist.StartHit(Random.Range(-2.5f, -16f), true);
				}
			}

			// DoPhase1 clears hitting at once, so this starts it only once per cycle.
			if (hitCount > 6 && hitting && phase1.health > 0) {
				StartCoroutine(DoPhase1());
			}

		}
	}

	/// <summary>
	/// Pans the camera to the boss at 15 units per second until it is within 0.5, with the hero
	/// frozen. Half a second later control returns, and kill lets TakeDamageWorld end the fight
	/// once down is set.
	/// </summary>
	private IEnumerator MegaHit() {
		rightFist.StartHitMega(2.5f);
		leftFist.StartHitMega(-2.5f);
		Hero.instance.blockMovement = true;
		CameraController cam = Camera.main.GetComponent<CameraController>();
		cam.lookAtPlayer = false;
		Vector3 pos = Camera.main.transform.position;
		pos.x = transform.position.x;
		pos.y = transform.position.y;

		if (audio) {
			audio.clip = sounds[3];
			audio.Play();
		}

		while (Vector2.Distance(cam.lookPoint, pos) > 0.5f) {
			cam.lookPoint = Vector3.MoveTowards(cam.lookPoint, pos, Time.deltaTime * 15f);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.5f);
		pos.x = Hero.instance.transform.position.x;
		pos.y = Hero.instance.transform.position.y;
		Hero.instance.blockMovement = false;
		Camera.main.GetComponent<CameraController>().lookAtPlayer = true;
		megaHits = 0;
		kill = true;
	}

	/// <summary>
	/// Starts each pair of strikes only when both fists are idle. This works because Hit sets its
	/// fist's flag before its first yield. Targets close in by phase1.offset per pair: with offset
	/// 3 they are ±15, ±12, ±9.
	/// </summary>
	private IEnumerator DoPhase1() {
		rightFist.hardHits = true;
		leftFist.hardHits = true;
		hitting = false;
		int hits = 0;
		while (hits < phase1.hits) {
			if (!rightFist.Hitting() && !leftFist.Hitting()) {
				rightFist.StartHit(15f - phase1.offset * hits, true);
				leftFist.StartHit(-15f + phase1.offset * hits, true);
				hits++;
			}
			yield return new WaitForFixedUpdate();
		}

		rightFist.hardHits = false;
		leftFist.hardHits = false;
		hitCount = 0;
		yield return new WaitForSeconds(4f);
		StartCoroutine(DoPhase2());
	}

	/// <summary>
	/// Sweeps laserPoint from laserPathLenght left of the boss to the same distance right and back,
	/// at laserSpeed per second. With the boss at x 0 and a length of 10, the point runs from -10
	/// to 10 and back to -10.
	/// </summary>
	private IEnumerator DoPhase2() {
		laserShoot = true;
		fire1 = Instantiate(fireEffect, laser1.transform.position, Quaternion.identity) as GameObject;
		fire2 = Instantiate(fireEffect, laser2.transform.position, Quaternion.identity) as GameObject;
		fire1.transform.parent = transform;
		fire2.transform.parent = transform;
		yield return new WaitForSeconds(2f);
		canLaserDamage = true;
		laser1.gameObject.SetActive(true);
		laser2.gameObject.SetActive(true);
		laserPoint = transform.position;
		// The point is fixed here, so later bobbing does not shift the sweep.
		laserPoint.y += groundOffset - 3;
		laserPoint.z = laser1.transform.position.z;
		laserPoint.x -= laserPathLenght;
		laserTarget = laserPoint;
		laserTarget.x += laserPathLenght * 2;

		eff1 = Instantiate(laserEffect, laser1.transform.position, laser1.transform.rotation) as GameObject;
		eff2 = Instantiate(laserEffect, laser2.transform.position, laser1.transform.rotation) as GameObject;
		eff1.transform.parent = laser1;
		eff1.transform.Rotate(new Vector3(0, -90, 0));
		eff2.transform.parent = laser2;
		eff2.transform.Rotate(new Vector3(0, -90, 0));
		while (laserPoint != laserTarget) {
			laserPoint = Vector3.MoveTowards(laserPoint, laserTarget, Time.deltaTime * laserSpeed);
			
			yield return new WaitForFixedUpdate();
		}
		laserTarget.x -= laserPathLenght * 2;
		// Re-arming lets the return sweep hit the hero once more.
		canLaserDamage = true;
		while (laserPoint != laserTarget) {
			laserPoint = Vector3.MoveTowards(laserPoint, laserTarget, Time.deltaTime * laserSpeed);

			yield return new WaitForFixedUpdate();
		}
		StopLasers();

		StartCoroutine(DoPhase3());
	}

	/// <summary>
	/// Ends a laser sweep: at its own end, or when StopAllCoroutines cuts it.
	/// </summary>
	private void StopLasers() {
		laser1.gameObject.SetActive(false);
		laser2.gameObject.SetActive(false);
		Destroy(eff1);
		Destroy(eff2);
		Destroy(fire1);
		Destroy(fire2);
		laserShoot = false;
	}

	/// <summary>
	/// Each enemy prefab needs an Enemy component. Resetting hitting and hitCount at the end
	/// restarts the random strikes.
	/// </summary>
	private IEnumerator DoPhase3() {
		int i = 0;
		while (i < phaseEnemies.spawnCount) {
			GameObject point = phaseEnemies.spawnPoints[Random.Range(0, phaseEnemies.spawnPoints.Length)];
			GameObject enemy = Instantiate(phaseEnemies.enemies[Random.Range(0, phaseEnemies.enemies.Length)], point.transform.position, Quaternion.identity) as GameObject;
			enemy.GetComponent<Enemy>().heroSpotted = true;
			yield return new WaitForSeconds(1f);
			i++;
		}

		yield return new WaitForSeconds(phaseEnemies.waitTime);
		hitting = true;
		hitCount = 0;
	}

	private bool down = false;

	public void EndPhase1() {
		globalPhase++;
		Destroy(groundPlane);
		Invoke("StartLaugh", Random.Range(5, 10));
		StartCoroutine(GoDown());
	}

	public float groundY = 0; 

	/// <summary>
	/// Lowers yPosOffset toward -27 at 12 units per second and stops once it reaches -26.9.
	/// Returning globalPhase to 0 resumes the fist cycle, and groundY drops from 549 to 520 so the
	/// fists slam to the new floor.
	/// </summary>
	private IEnumerator GoDown() {
		hitting = false;
		yield return new WaitForSeconds(2f);
		while (yPosOffset > -26.9f) {
			yPosOffset = Mathf.MoveTowards(yPosOffset, -27f, Time.deltaTime * 12f);
			yield return new WaitForEndOfFrame();
		}
		hitting = true;
		hitCount = 0;
		phase1.health = maxHP;
		globalPhase--;
		down = true;

		groundY = 520f;
	}

	/// <summary>
	/// The clamp keeps health within 0 to maxHP, so a negative count heals. A first zero triggers
	/// MegaHit in ProccessPhases; ending the fight needs both kill and down.
	/// </summary>
	public void TakeDamageWorld(int count) {
		phase1.health -= count;
		phase1.health = Mathf.Clamp(phase1.health, 0, maxHP);
		if (kill && phase1.health <= 0 && down) {
			Explode();
		}
	}

	public GameObject foreBlackScreen;

	private void Explode() {
		dead = true;
		StopAllCoroutines();
		StopLasers();
		StartCoroutine(Die());
	}

	/// <summary>
	/// 250 explosions, at least 0.03 seconds apart, take at least 7.5 seconds.
	/// </summary>
	private IEnumerator Die() {
		if (audio) {
			audio.clip = sounds[4];
			audio.Play();
		}
		int i = 0;
		while (i < 250) {
			GameObject effect = Instantiate(explosions[Random.Range(0, explosions.Length)], transform.position + Random.insideUnitSphere * 7f, Quaternion.identity) as GameObject;
			Destroy(effect, 2.9f);
			yield return new WaitForSeconds(0.03f);
			i++;
		}

		foreach (GameObject go in floors)
			go.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);

		Destroy(gameObject);
	}


	public void StartLaugh() {

		StartCoroutine(Laugh());
	}

	/// <summary>
	/// Ignored while dead, already laughing, or within the three-second cooldown; an ignored call
	/// schedules nothing. Otherwise it plays sounds[0] or sounds[1] and eases laughOffset toward
	/// the level times laughMult for the clip's length. It then returns the offset to zero and
	/// schedules the next laugh 5 to 9 seconds later.
	/// </summary>
	private IEnumerator Laugh() {
		if (!dead && !laughting && laughTimer <= 0) {
			laughting = true;
			samples = new float[qSamples];
			float elapsed = 0f;
			int aud = Random.Range(0, 2);
			if (audio) {
				audio.clip = sounds[aud];
				audio.Play();
			}

			while (elapsed <= sounds[aud].length) {
				GetVolume();
				laughOffset = Mathf.Lerp(laughOffset, rmsValue * laughMult, Time.deltaTime);
				elapsed += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			while (laughOffset != 0) {
				laughOffset = Mathf.MoveTowards(laughOffset, 0, Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}

			Invoke("StartLaugh", Random.Range(5, 10));
			laughting = false;
			laughTimer = 3f;
		}
		else
			yield return new WaitForEndOfFrame();
	}


	public void AddHit() {
		hitCount++;
	}

	/// <summary>
	/// The fists wait for this count to reach 2 before their mega slam.
	/// </summary>
	public void FistReady() {

		readyFists++;
	}

	public int GetFistReady() {
		return readyFists;
	}

	public void AddMegaHit() {
		megaHits++;
	}

}
