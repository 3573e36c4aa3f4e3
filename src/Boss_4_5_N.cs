/*
 * Central controller of the boss: a singleton that Boss_4_5_N_Behaviours drives phase by phase,
 * forwarding commands to the hands, running the phase 3 eye laser sweep, lowering and raising the
 * head with the phase 4 effects, and spawning drones. Health changes arrive through
 * TakeDamageWorld, which also takes negative damage from healing drones, updates BossUI and plays
 * threshold sounds. Drones are listed in phase4.dronsInsts when spawned and removed through
 * DronDestroyed, which lets the phase 4 wait end. At zero health a death coroutine plays
 * explosions, calls Game.instance.Win and destroys the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_5_N : MonoBehaviour {

    public int state = 0;
    public GameObject spirit;
    public GameObject spawnEffect;
    /// <summary>
    /// Eye laser sweep settings: each eye aims at each of its own target points, first with fake
    /// lasers for fakeTime, then with real ones for laserTime.
    /// </summary>
    [System.Serializable]
    public class Phase3 {
        public GameObject fakeLaserPrefab;
        public GameObject[] fakeLaserInstances;
        public GameObject laserPrefab;
        public GameObject[] LaserInstances;
        public float fakeTime;
        public float laserTime;
        public Transform[] laserPointsEye1;
        public Transform[] laserPointsEye2;
        public Transform eyePoint1;
        public Transform eyePoint2;
    }
    /// <summary>
    /// Drone templates copied by SpawnDrons; dronsInsts holds the live copies until each one
    /// reports its destruction.
    /// </summary>
    [System.Serializable]
    public class Phase4 {
        public GameObject[] effects;
        public GameObject[] drons;
        public List<GameObject> dronsInsts = new List<GameObject>();
    }

    /// <summary>
    /// Set in Awake, so other scripts' Start methods can already reach it; behaviours and drones
    /// read it directly.
    /// </summary>
    public static Boss_4_5_N instance;
    private float timer;
    private bool waiting;
    private int sphere;
    public Transform[] spawnPoints;

    public float explodeWait;
    public GameObject explosionEffect;

    public GameObject flow;
    public float flowTime;
    public float waitShootTime;
    public float waitFlowTime;

    public Boss_4_5_N_Hand[] hands;
    private bool fireEnded;
    private bool off;

    public int health;
    /// <summary>
    /// Captured in Awake from the inspector health; it caps healing and scales the HP bar.
    /// </summary>
    private int startHealth;

    public GameObject Explosion;
    public GameObject[] explosions;
    public GameObject head;
    public float headOffOffset;
    /// <summary>
    /// Overwritten in Awake with the head's scene position, which OnAnim returns to and OffAnim
    /// offsets from.
    /// </summary>
    public Vector3 headStartPos;

    public Phase3 phase3;
    public Phase4 phase4;

    public AudioClip[] sounds;
    /// <summary>
    /// Health thresholds walked in order through healthSound; each crossing plays clip 5 once.
    /// </summary>
    public int[] healthSounds;
    private int healthSound = 0;

    private void Awake() {
        // Phase 4 effects start hidden until Off shows them.
        DisablePhase4Effects();
        startHealth = health;
        headStartPos = head.transform.position;
        instance = this;
    }
    public void Start() {
        BossUI.instance.EnableGUI();
    }

	void Update () {
	}
    private void DoBehaviour() {
        
    }
    public void OnZoneKilled() {
         
    }
    private void Wait(float time, string next, float nextWait) {
        timer = time;
        waiting = true;
    }

    #region phase2
    public void StartPhase2(int stage) {
        foreach (Boss_4_5_N_Hand hand in hands) {
            hand.StartPhase2(stage);
        }
    }
    public void OnStopPhase2() {
    }
    #endregion

    #region phase3
    public void StartPhase3() {
        StartCoroutine(EPhase3());
    }
    private IEnumerator EPhase3() {
        // One slot per target point across both eyes: 3 points on eye 1 and 2 on eye 2 give 5
        // slots, and index 3 maps to eye 2's point 0.
        phase3.fakeLaserInstances = new GameObject[phase3.laserPointsEye1.Length + phase3.laserPointsEye2.Length];
        for (int i = 0; i < phase3.fakeLaserInstances.Length; i++) {
            GameObject inst;
            if (i < phase3.laserPointsEye1.Length) {
                Vector3 dir = phase3.laserPointsEye1[i].position - phase3.eyePoint1.position;
                inst = Instantiate(phase3.fakeLaserPrefab, phase3.eyePoint1.position, Quaternion.LookRotation(dir)) as GameObject;
            } else {
                Vector3 dir = phase3.laserPointsEye2[i - phase3.laserPointsEye1.Length].position - phase3.eyePoint2.position;
                inst = Instantiate(phase3.fakeLaserPrefab, phase3.eyePoint2.position, Quaternion.LookRotation(dir)) as GameObject;
            }
            phase3.fakeLaserInstances[i] = inst;
            // Spawns one laser per frame, so the lasers appear one after another.
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(phase3.fakeTime);
        // The fake lasers are removed before the real ones appear along the same directions.
        foreach (GameObject inst in phase3.fakeLaserInstances) {
            Destroy(inst);
        }
        phase3.LaserInstances = new GameObject[phase3.laserPointsEye1.Length + phase3.laserPointsEye2.Length];
        for (int i = 0; i < phase3.fakeLaserInstances.Length; i++) {
            GameObject inst;
            if (i < phase3.laserPointsEye1.Length) {
                Vector3 dir = phase3.laserPointsEye1[i].position - phase3.eyePoint1.position;
                inst = Instantiate(phase3.laserPrefab, phase3.eyePoint1.position, Quaternion.LookRotation(dir)) as GameObject;
            } else {
                Vector3 dir = phase3.laserPointsEye2[i - phase3.laserPointsEye1.Length].position - phase3.eyePoint2.position;
                inst = Instantiate(phase3.laserPrefab, phase3.eyePoint2.position, Quaternion.LookRotation(dir)) as GameObject;
            }
            phase3.LaserInstances[i] = inst;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(phase3.laserTime);
        foreach (GameObject inst in phase3.LaserInstances) {
            Destroy(inst);
        }
        OnStopPhase3();
    }
    public void OnStopPhase3() {
    }
    #endregion

    


    #region fire
    public void PlaySound(int id) {
        AudioSource.PlayClipAtPoint(sounds[id], transform.position);
    }
    public void StartFire() {
        fireEnded = false;
        foreach (Boss_4_5_N_Hand hand in hands) {
            hand.StartShoot();
        }
    }
    public void FireEnded() {
        // Only the first call after StartFire lowers the hands; later calls return until StartFire
        // clears the flag again.
        if (fireEnded) {
            return;
        }
        fireEnded = true;
        foreach (Boss_4_5_N_Hand hand in hands) {
            hand.Down();
        }
    }
    #endregion

    #region health
    public void TakeDamageWorld(int dam) {
        health -= dam;
        // Negative damage heals, but the clamp keeps health between 0 and its starting value.
        health = Mathf.Clamp(health, 0, startHealth);
        BossUI.instance.SetHPBar(health, startHealth);
        // Example: thresholds 75 and 50 with 100 health; a hit down to 70 plays the sound and
        // moves on to 50. Each call checks only one threshold, so a single drop below both
        // advances just one step.
        if (healthSound < healthSounds.Length && health <= healthSounds[healthSound]) {
            DamageSound();
        }
        if (health <= 0) {
            Die();
        }
    }
    private void DamageSound() {
        if (healthSound < healthSounds.Length) {
            healthSound++;
        }
        PlaySound(5);
    }
    public void Die() {
        StartCoroutine(EDie());
    }
    #endregion

    #region behaviour
    public void HandsUp() {
        PlaySound(0);
        foreach (Boss_4_5_N_Hand h in hands) {
            h.Up();
        }
    }
    public void HandsDown() {
        PlaySound(0);
        foreach (Boss_4_5_N_Hand h in hands) {
            h.Down();
        }
    }
    public void Off() {
        // While off is set, EnableFlow leaves the flow inactive.
        off = true;
        PlaySound(3);
        EnablePhase4Effects();
        StartCoroutine(OffAnim());
    }
    private IEnumerator OffAnim() {
        foreach (Boss_4_5_N_Hand hand in hands) {
            hand.Off();
        }
        Vector3 finalPos = headStartPos - Vector3.up * headOffOffset;
        // Distance is measured in x and y only; the head moves at 5 units per second until it is
        // within 0.1.
        while (Vector2.Distance(finalPos, head.transform.position) > 0.1f) {
            head.transform.position = Vector3.MoveTowards(head.transform.position, finalPos, Time.deltaTime * 5f);
            yield return new WaitForEndOfFrame();
        }
    }
    public void On() {
        PlaySound(4);
        off = false;
        DisablePhase4Effects();
        StartCoroutine(OnAnim());
    }
    private IEnumerator OnAnim() {
        foreach (Boss_4_5_N_Hand hand in hands) {
            hand.On();
        }
        Vector3 finalPos = headStartPos;
        while (Vector2.Distance(finalPos, head.transform.position) > 0.1f) {
            head.transform.position = Vector3.MoveTowards(head.transform.position, finalPos, Time.deltaTime * 5f);
            yield return new WaitForEndOfFrame();
        }
    }
    private void EnableFlow() {
        if (off) {
            return;
        }
        flow.SetActive(true);
    }
    #endregion
    private IEnumerator EDie() {
        // 100 bursts at 0.03 second intervals last at least three seconds; each is a random prefab
        // within 5 units of the head, shifted 3 units along negative z and removed after 2.9
        // seconds.
        for (int i = 0; i < 100;i++ ) {
            GameObject effect = Instantiate(explosions[Random.Range(0,explosions.Length)], head.transform.position + Random.insideUnitSphere * 5f - Vector3.forward*3f, Quaternion.identity) as GameObject;
            Camera.main.GetComponent<CameraShake>().ShakeOnce(20f, 0.1f);
            Destroy(effect, 2.9f);
            yield return new WaitForSeconds(0.03f);
        }
        if (Explosion) {
            Instantiate(Explosion, transform.position, Quaternion.identity);
        }
        Camera.main.GetComponent<CameraShake>().ShakeOnce(20f, 2f);
        // Win is reported before the boss object is destroyed.
        Game.instance.Win();
        Destroy(gameObject);
        yield return new WaitForSeconds(0.5f);
    }

    private void DisableFlow() {
        waiting = false;
        flow.SetActive(false);
        foreach (Boss_4_5_N_Hand h in hands) {
            h.Up();
        }
    }

    private void EnablePhase4Effects() {
        if (phase4.effects.Length == 0) {
            return;
        }
        foreach (GameObject obj in phase4.effects) {
            obj.SetActive(true);
        }
    }
    private void DisablePhase4Effects() {
        if (phase4.effects.Length == 0) {
            return;
        }
        foreach (GameObject obj in phase4.effects) {
            obj.SetActive(false);
        }
    }
    /// <summary>
    /// Needs at least two spawn points; each gets a spirit and a spawn effect.
    /// </summary>
    private void SpawnEnemies() {
        SpawnEnemy(spawnPoints[0].position);
        SpawnEnemy(spawnPoints[1].position);
    }
    private void SpawnEnemy(Vector3 pos) {
        Instantiate(spirit, pos, Quaternion.identity);
        Instantiate(spawnEffect, pos, Quaternion.identity);
    }

    public void SpawnDrons() {
        PlaySound(1);
        for (int i = 0; i < phase4.drons.Length; i ++ ) {
            // Copies each template at its own position and activates the copy, so the templates
            // can stay inactive in the scene.
            GameObject inst = Instantiate(phase4.drons[i], phase4.drons[i].transform.position, Quaternion.identity) as GameObject;
            inst.SetActive(true);
            phase4.dronsInsts.Add(inst);
        }
    }
    /// <summary>
    /// Removing the drone from dronsInsts is what lets the phase 4 coroutine in
    /// Boss_4_5_N_Behaviours continue once the list is empty.
    /// </summary>
    public void DronDestroyed(GameObject dron) {
        for (int i = 0; i < phase4.dronsInsts.Count; i++) {
            phase4.dronsInsts.Remove(dron);
        }
    }
}
