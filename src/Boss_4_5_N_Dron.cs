/*
 * Enemy drone that patrols its waypoints in a loop and acts at each one by type: laser drones
 * either pause or fire a telegraphed laser at the hero, while healing drones restore the boss's
 * health in pulses. Update drives it all: it springs the graphics back after knockback, kills the
 * drone when the boss is gone or dead, counts down timed pauses, and moves only when no action or
 * pause is pending. Die reports to the boss so phase 4 can track the remaining drones, and
 * OnDestroy removes any laser still alive.
 */
using UnityEngine;
using System.Collections;

public class Boss_4_5_N_Dron : MonoBehaviour {

    [System.Serializable]
    public class Waypoint {
        public Transform point;
        public bool shoot;
    }
    [System.Serializable]
    public class LaserSettings {
        public GameObject fakeLaser;
        public GameObject laser;
        public float fakeLaserTime;
        public float laserTime;
        public Vector2 rate;
    }
    [System.Serializable]
    public class HealSettings {
        public int healCount;
        public float healRate;
        public float waitTime;
        public int healPower; 
    }
    public enum Type {Laser, Healing}

    public float speed;
    public int currentWaypoint;
    public Waypoint[] waypoints;
    /// <summary>
    /// Set while a shot or heal coroutine runs; it is separate from waitingTimer, which Wait sets
    /// for a timed pause.
    /// </summary>
    private bool waiting;
    public float waypointWaitTime;
    private float waitTime;
    private bool waitingTimer;
    public Type type;
    public LaserSettings laserSettings;
    public HealSettings healSettings;
    private GameObject fakeInst;
    private GameObject laserInst;
    public GameObject deathEffect;
    public AudioSource hitAudio;
    public AudioClip[] hitSounds;
    public GameObject graphics;
    public float throwForce;
    public float throwBackSpeed;
    /// <summary>
    /// Knockback velocity of the graphics child, set on each hit and pulled back toward the
    /// parent's origin in Update.
    /// </summary>
    public Vector3 currentThrowForce;
    public ParticleSystem healingParticles;
    public int health = 10;
    public GameObject[] drops;

	void Start () {
        if (healingParticles) {
            healingParticles.enableEmission = false;
        }
	}

    /// <summary>
    /// Wraps past the last waypoint, so the patrol repeats forever.
    /// </summary>
    public void NextWaypont() {
        currentWaypoint ++;
        if (currentWaypoint >= waypoints.Length) {
            currentWaypoint = 0;
        }
    }

    private void MovementBehaviour() {
        MoveTo(waypoints[currentWaypoint].point.position);
        if (CheckDistToWaypoint()) {
            if (type == Type.Laser) {
                if (waypoints[currentWaypoint].shoot) {
                    StartShoot();
                } else {
                    Wait(waypointWaitTime);
                }
            }
            if (type == Type.Healing) {
                StartHeal();
            }
            // Advances as soon as the drone arrives, so when the action ends it heads for the next
            // point.
            NextWaypont();
        }
    }
    public void Wait(float t) {
        waitTime = t;
        waitingTimer = true;
    }
    public void StartHeal() {
        if (healingParticles) {
            healingParticles.enableEmission = true;
        }
        waiting = true;
        StartCoroutine(Heal());
    }
    private IEnumerator Heal() {
        yield return new WaitForSeconds(healSettings.waitTime);
        // Example: healCount 3 and healPower 5 restore up to 15 health, capped by the boss's clamp
        // at its starting value.
        for (int i = 0; i < healSettings.healCount; i++) {
            Boss_4_5_N.instance.TakeDamageWorld(-healSettings.healPower);
            yield return new WaitForSeconds(healSettings.healRate);   
        }
        StopHeal();
    }
    public void StopHeal() {
        if (healingParticles) {
            healingParticles.enableEmission = false;
        }
        waiting = false;
    }
    public void StartShoot() {
        waiting = true;
        if (!laserSettings.fakeLaser || !laserSettings.laser) {
            return;
        }
        StartCoroutine(LaserShoot());
    }
    private IEnumerator LaserShoot() {
        // The aim is fixed to the hero's position before the random delay, so a moving hero is not
        // tracked.
        Vector3 dir = Hero.instance.transform.position - transform.position;
        // Float Random.Range, so the delay can be anything from rate.x to rate.y.
        float wait = Random.Range(laserSettings.rate.x, laserSettings.rate.y);
        yield return new WaitForSeconds(wait);
        fakeInst = Instantiate(laserSettings.fakeLaser, transform.position, Quaternion.LookRotation(dir)) as GameObject;
        yield return new WaitForSeconds(laserSettings.fakeLaserTime);
        Destroy(fakeInst);
        laserInst = Instantiate(laserSettings.laser, transform.position, Quaternion.LookRotation(dir)) as GameObject;
        yield return new WaitForSeconds(laserSettings.laserTime);
        Destroy(laserInst);
        StopShoot();
    }
    public void StopShoot() {
        waiting = false;
    }
    private bool CheckDistToWaypoint() {
        // Arrival ignores z; being within 1 unit in x and y counts as reaching the point.
        if (Vector2.Distance(transform.position, waypoints[currentWaypoint].point.position) < 1f) {
            return true;
        }
        return false;
    }
    private void MoveTo(Vector3 pos) {
        transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * speed);
    }

    public void TakeDamageWorld(int dam) {
        health -= dam;

        Vector3 dir = (transform.position - Hero.instance.transform.position);
        // Knocks the graphics directly away from the hero at speed throwForce.
        currentThrowForce = dir.normalized * throwForce;
        if (hitAudio && hitSounds.Length > 0) {
            hitAudio.clip = hitSounds[Random.Range(0, hitSounds.Length)];
            hitAudio.Play();
        }
        if (health <= 0) {
            Die();
        }
    }

	void Update () {
        // Acceleration in proportion to the graphics' offset pulls them back toward the parent
        // origin like a spring.
        currentThrowForce -= graphics.transform.localPosition * Time.deltaTime * throwBackSpeed;
        graphics.transform.Translate(currentThrowForce * Time.deltaTime, Space.World);
        // Drones die with the boss, whether its instance is gone or its health has reached zero.
        if (Boss_4_5_N.instance) {
            if (Boss_4_5_N.instance.health <= 0) {
                Die();
            }
        } else {
            Die();
        }
        // Without waypoints the drone stays put but still reacts to hits and to the boss's death.
        if (waypoints.Length == 0) {
            return;
        }
        if (waitingTimer) {
            waitTime -= Time.deltaTime;
            if (waitTime <= 0f) {
                waitingTimer = false;
            }
        }
        if (!waiting && !waitingTimer) {
            MovementBehaviour();
        }
	}
    public void Die() {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so gameObject can still be reported here.
        if (Boss_4_5_N.instance) {
            Boss_4_5_N.instance.DronDestroyed(gameObject);
        }
        for (int i = 0; i < drops.Length; i++) {
            if (drops[i] == null) {
                return;
            }
            // Drops scatter within 2 units but keep the drone's z.
            Vector3 pos = transform.position + Random.insideUnitSphere * 2f;
            pos.z = transform.position.z;
            Instantiate(drops[i], pos, Quaternion.identity);
        }
        if (deathEffect) {
            Instantiate(deathEffect, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Removes a fake or real laser still present from a shot in progress when the drone is
    /// destroyed.
    /// </summary>
    private void OnDestroy() {
        if (fakeInst) {
            Destroy(fakeInst);
        }
        if (laserInst) {
            Destroy(laserInst);
        }
    }
}
