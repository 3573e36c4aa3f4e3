/*
 * Runs a scripted boss fight as a chain of timed coroutines. After a delay the boss runs in to a
 * train and fires shots into the air, followed by falling projectiles over the wagon. It then
 * jumps onto the wagon, tilts it and walks along it while firing zig-zag shots. Update drives that
 * walk, kills the hero on contact and, once the boss is pushed back past a threshold, starts a
 * fall that damages the boss and replays the whole sequence through Reset. Camera pans, hero
 * movement blocking and the HP bar go through the static Hero, BossUI and camera components, and
 * health reaching zero ends the game with a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_1_5 : MonoBehaviour {
    /// <summary>
    /// Set to the running boss in Start.
    /// </summary>
    public static Boss_1_5 instance;

    /// <summary>
    /// Half-range along the train's right axis for Barragge's random drop points, and the distance
    /// left of wagonPos where the jump lands.
    /// </summary>
    public float wagonLenght;
    public Vector3 wagonPos;

    public int shootCount;
    public GameObject projectileIntoAir;
    public GameObject projectileFalling;

    public Vector3 runPoint;
    public Vector3 trainRotation;
    public GameObject train;

    public GameObject projectileZigZag;


    public bool hitted;
    public AudioClip[] sounds;

    public int health;

    /// <summary>
    /// Lets only the first StartFire show its camera cut-scene; Reset leaves it false, so replayed
    /// rounds skip it, and firstTimeJump does the same for JumpOnTrain.
    /// </summary>
    bool firstTime;

    public float movementSpeedWagon;

    /// <summary>
    /// True from the end of the landing in JumpOnTrain until Fall; it gates the walk, the fall
    /// check and Barragge2's repetition.
    /// </summary>
    bool onWagon;

    /// <summary>
    /// Health at Start, used as the full-bar value for the HP bar.
    /// </summary>
    int startHP;

    public Animator animator;

    /// <summary>
    /// Cleared while Barragge2 fires, so Update stops driving the boss forward.
    /// </summary>
    bool walking;

    bool firstTimeJump;

    public Vector3 shootOffset1;
    public Vector3 shootOffset2;

    /// <summary>
    /// While set, Update stops overwriting velocity so a Push impulse can carry the boss back;
    /// EndPush clears it a second later.
    /// </summary>
    bool pushed;


    public float stepShakePower;
    public float stepShakeSpeed;
    public float stepShakeTime;

    public Sprite icon;

    public Vector3 eatPos;
    public float eatDist;

    /// <summary>
    /// Makes Eat act once; nothing here clears it, Reset included.
    /// </summary>
    bool eated;

    public GameObject LandEffect;
    public Vector3 landEffectOffset;
    // Use this for initialization
    public void Start() {
        instance = this;
        firstTime = true;
        firstTimeJump = true;
        // Delayed start; Reset calls StartBattle directly to replay the fight.
        Invoke("StartBattle", 0.1f);
        startHP = health;
    }


    void StartBattle() {

        StartCoroutine(Battle1());

    }

    /// <summary>
    /// Phase one timeline, with each step started at a fixed time: run-in at 8 s, five shots at 16
    /// s, ten shots at 26 s, then Battle2 at 43 s. The StartFire coroutines run alongside and are
    /// not awaited, so the fixed waits alone space the phases.
    /// </summary>
    IEnumerator Battle1() {
        yield return new WaitForSeconds(8f);


        StartCoroutine(RunToTrain());

        BossUI.instance.EnableGUI();
        BossUI.instance.SetIcon(icon);


        yield return new WaitForSeconds(8f);


        StartCoroutine(StartFire(.5f, 5));
        audio.PlayOneShot(sounds[5]);

        yield return new WaitForSeconds(10f);


        StartCoroutine(StartFire(.5f, 10));



        yield return new WaitForSeconds(17f);


        StartCoroutine(Battle2());
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Barragge2 is started on a 5 second timer, not after JumpOnTrain finishes; its own onWagon
    /// checks decide whether it keeps repeating.
    /// </summary>
    IEnumerator Battle2() {
        audio.PlayOneShot(sounds[6]);
        StartCoroutine(JumpOnTrain());
        yield return new WaitForSeconds(5f);
        StartCoroutine(Barragge2(2f, 40));
    }

    IEnumerator JumpOnTrain() {
        // Stops the looping run sound started in RunToTrain.
        audio.loop = false;
        audio.Stop();

        if (firstTimeJump) {
            StartCoroutine(CutScene(2f, new Vector3(15, 10, 0)));
            firstTimeJump = false;
        }
        yield return new WaitForSeconds(1f);

        // Landing point is wagonLenght left of wagonPos and 6 up, e.g. wagonPos (50,0,0) with
        // wagonLenght 10 gives (40,6,0).
        Vector3 pos = wagonPos - (Vector3.right * wagonLenght - Vector3.up * 6);


        animator.SetInteger("state", 6);



        float t = 0;
        while (transform.position != pos) {
            // t advances at half speed, so the arc from runPoint to the landing point lasts 2
            // seconds; GetJumpPos moves the boss each frame and the t > 1 break ends the loop
            // after the clamped final position.
            t += Time.deltaTime / 2;

            GetJumpPos(runPoint, pos, t, 100f);

            if (t > 1) {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        animator.SetInteger("state", 10);


        t = 0;

        if (LandEffect) {
            Instantiate(LandEffect, pos + landEffectOffset, Quaternion.identity);
        }
        Camera.main.GetComponent<CameraShake>().ShakeOnce(60f, 1.5f);
        // Tilts the train's z angle toward trainRotation.z at 10 degrees per second and stops
        // after 2 seconds, so at most 20 degrees of tilt are applied.
        while (train.transform.eulerAngles != trainRotation) {
            t += Time.deltaTime;

            if (t >= 2) {
                break;
            }

            Vector3 rot = train.transform.eulerAngles;

            rot.z = Mathf.MoveTowardsAngle(rot.z, trainRotation.z, Time.deltaTime * 10);

            train.transform.eulerAngles = rot;

            yield return new WaitForEndOfFrame();
        }


        // Physics takes over only after landing, so gravity and collisions do not act during the
        // arc; Fall and Reset make the body kinematic again.
        rigidbody2D.isKinematic = false;


        yield return new WaitForSeconds(2);

        animator.SetInteger("state", 5);

        // From here Update walks the boss right and checks for the hero.
        walking = true;
        onWagon = true;
    }

    public void StopLanding() {
    }

    protected virtual void Update() {
        if (onWagon && walking && !pushed) {
            // Velocity is set, not added, every frame, so the walk speed stays constant until a
            // push suspends it.
            rigidbody2D.velocity = Vector2.right * movementSpeedWagon;

            // Any collider of the hero inside the circle at eatPos (offset from the boss) with
            // radius eatDist triggers Eat; OnDrawGizmosSelected draws the same circle.
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position + eatPos, eatDist);

            foreach (Collider2D col in cols) {

                if (col.transform == Hero.instance.transform) {
                    Eat();
                }
            }

        }

        // Refreshed every frame as current health over startHP.
        BossUI.instance.SetHPBar(health, startHP);

        if (onWagon) {
            // Fall threshold is x below wagonPos.x - 21, e.g. with wagonPos.x 50 the boss falls
            // once x drops under 29. Fall clears onWagon before its first yield, so this starts
            // only one Fall.
            if (transform.position.x - (wagonPos.x - 10) < -11 && onWagon) {
                hitted = true;


                StartCoroutine(Fall());
            }
        }


    }


    /// <summary>
    /// The impulse is scaled by mass, so the boss's velocity changes by 15 units per second to the
    /// left whatever its mass.
    /// </summary>
    public void Hitted() {
        Debug.Log("Push");
        Push(-Vector3.right * 15 * rigidbody2D.mass);
    }


    public void Push(Vector3 dir) {
        pushed = true;
        rigidbody2D.AddForce(dir, ForceMode2D.Impulse);


        // After one second Update resumes forcing the walk velocity.
        Invoke("EndPush", 1f);
    }

    void EndPush() {
        pushed = false;
    }


    /// <summary>
    /// Places the boss 40 units left of runPoint and, after a 2 second pause, walks it there at 15
    /// units per second (about 2.7 s) with a looping run sound, under a 4 second camera cut-scene.
    /// </summary>
    IEnumerator RunToTrain() {
        audio.clip = sounds[7];
        audio.Play();
        audio.loop = true;
        transform.rotation = Quaternion.identity;

        Vector3 pos = runPoint + Vector3.right * -40;
        transform.position = pos;


        StartCoroutine(CutScene(4f));
        yield return new WaitForSeconds(2f);

        while (transform.position != runPoint) {
            transform.position = Vector3.MoveTowards(transform.position, runPoint, Time.deltaTime * 15);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Each projectile hit costs 1 health, whatever the projectile.
    /// </summary>
    public void ProjectileHitted(Transform proj) {
        TakeDamage(1);
    }

    /// <summary>
    /// After the boss leaves the wagon, the train rotates back toward 0 at 60 degrees per second
    /// while the boss spins and arcs toward 5 below runPoint. Two more spinning hops of 10 left and
    /// 5 down follow. The three landings cost 10, 5 and 5 health, 20 in all, and three seconds
    /// later Reset replays the battle.
    /// </summary>
    IEnumerator Fall() {
        onWagon = false;
        hitted = false;
        rigidbody2D.isKinematic = true;
        // A kinematic body keeps moving by its velocity, so the push's speed is stopped here.
        rigidbody2D.velocity = Vector2.zero;

        Vector3 pos = transform.position;
        float t = 0;

        audio.PlayOneShot(sounds[3]);


        animator.SetInteger("state", 4);

        while (transform.position != runPoint) {
            t += Time.deltaTime;

            if (t >= 2) {
                break;
            }

            Vector3 rot = train.transform.eulerAngles;

            rot.z = Mathf.MoveTowardsAngle(rot.z, 0, Time.deltaTime * 60);

            train.transform.eulerAngles = rot;

            Debug.Log(Mathf.DeltaAngle(rot.z, 0));

            yield return new WaitForEndOfFrame();

            transform.Rotate(Vector3.forward * Time.deltaTime * 60);
            t += Time.deltaTime;

            GetJumpPos(pos, runPoint - Vector3.up * 5, t, 7);

            if (t > 1) {
                break;
            }

            yield return new WaitForEndOfFrame();
        }


        t = 0;

        // If health reaches zero here, Die destroys the boss, which also ends this coroutine.
        TakeDamage(10);
        audio.PlayOneShot(sounds[4]);
        Camera.main.GetComponent<CameraShake>().ShakeOnce(120, 2);
        pos = transform.position;
        Vector3 pos2 = transform.position - Vector3.right * 10 - Vector3.up * 5;
        while (transform.position != pos2) {
            transform.Rotate(Vector3.forward * Time.deltaTime * 60);
            t += Time.deltaTime;

            GetJumpPos(pos, pos2, t, 7);

            if (t > 1) {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        t = 0;


        Camera.main.GetComponent<CameraShake>().ShakeOnce(70, 1f);
        audio.PlayOneShot(sounds[4]);

        TakeDamage(5);
        pos = transform.position;
        pos2 = transform.position - Vector3.right * 10 - Vector3.up * 5;
        while (transform.position != pos2) {
            transform.Rotate(Vector3.forward * Time.deltaTime * 60);
            t += Time.deltaTime;

            GetJumpPos(pos, pos2, t, 7);

            if (t > 1) {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        t = 0;

        Camera.main.GetComponent<CameraShake>().ShakeOnce(70, 1f);
        audio.PlayOneShot(sounds[4]);

        TakeDamage(5);

        yield return new WaitForSeconds(3);
        Reset();
    }

    /// <summary>
    /// Stops every running coroutine, including Fall itself, pending phases and any cut-scene, then
    /// replays StartBattle. Health, firstTime, firstTimeJump and eated keep their values, so of the
    /// cut-scenes only the run-in repeats.
    /// </summary>
    void Reset() {
        StopAllCoroutines();
        hitted = false;
        rigidbody2D.isKinematic = true;

        StartBattle();
        animator.SetInteger("state", 0);
    }

    /// <summary>
    /// Fires count shots into the air, one every interval plus a physics step, with animator layer
    /// 1 weighted in. After a further second it hands off to Barragge with the same interval and
    /// count.
    /// </summary>
    IEnumerator StartFire(float interval, int count) {

        if (firstTime) {
            StartCoroutine(CutScene(2, new Vector3(8, 8, 0)));
        }
        firstTime = false;

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < count; i++) {
            animator.SetInteger("state", 1);
            animator.SetLayerWeight(1, 1);
            yield return new WaitForSeconds(interval);
            audio.PlayOneShot(sounds[0]);

            Instantiate(projectileIntoAir, transform.position + shootOffset1, Quaternion.identity);

            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1f);

        animator.SetLayerWeight(1, 0);

        StartCoroutine(Barragge(interval, count));
    }

    /// <summary>
    /// Drops count projectiles over the wagon, alternating between a random point within
    /// wagonLenght of wagonPos along the train's right axis and that point moved to the hero's x.
    /// With count 5, drops 0, 2 and 4 are random and drops 1 and 3 track the hero.
    /// </summary>
    IEnumerator Barragge(float interval, int count) {
        bool onPlayer = false;
        for (int i = 0; i < count; i++) {
            // Using the train's right axis keeps drop points along the tilted wagon, so y follows
            // the tilt even when x is replaced.
            Vector3 offset = train.transform.right * Random.Range(-wagonLenght, wagonLenght);

            Vector3 pos = wagonPos + offset;

            if (onPlayer) {
                pos.x = Hero.instance.transform.position.x;
            }

            onPlayer = !onPlayer;

            GameObject obj = Instantiate(projectileFalling, pos, Quaternion.identity) as GameObject;

            // Falling projectiles get the train transform only if they carry that component.
            if (obj.GetComponent<Boss_1_5_Projectile_Falling>()) {
                obj.GetComponent<Boss_1_5_Projectile_Falling>().wagon = train.transform;
            }


            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Stops the walk and fires count zig-zag shots spaced by interval, ending early once the boss
    /// is off the wagon. If it is still on the wagon afterwards, the coroutine starts a fresh copy
    /// of itself, so shooting repeats until the fall. With interval 2 and count 40, one round lasts
    /// 80 s.
    /// </summary>
    IEnumerator Barragge2(float interval, int count) {
        walking = false;

        for (int i = 0; i < count; i++) {
            animator.SetLayerWeight(1, 1);
            animator.SetInteger("state", 2);
            audio.PlayOneShot(sounds[1]);

            Instantiate(projectileZigZag, transform.position + shootOffset2, Quaternion.identity);
            yield return new WaitForSeconds(interval);
            animator.SetLayerWeight(1, 0);

            animator.SetInteger("state", 5);

            if (!onWagon) {
                break;
            }
        }

        if (onWagon) {
            StartCoroutine(Barragge2(interval, count));
        }

        // Restores the walking animation and resumes the walk when this round ends.
        animator.SetInteger("state", 5);
        walking = true;
    }




    /// <summary>
    /// Freezes the hero and pans the camera's lookPoint at 35 units per second to 11 above
    /// runPoint, then holds for time seconds. It then pans back toward the moving hero plus the
    /// controller offset before returning control to the camera and the hero.
    /// </summary>
    IEnumerator CutScene(float time) {

        Hero.instance.rigidbody2D.velocity = Vector2.zero;
        Camera.main.GetComponent<CameraController>().lookAtPlayer = false;

        // z comes from the camera's own position, so only x and y change.
        Vector3 pos = Camera.main.transform.position;
        pos.x = runPoint.x;
        pos.y = runPoint.y + 11;

        Hero.instance.blockMovement = true;
        while (Camera.main.GetComponent<CameraController>().lookPoint != pos) {
            Vector3 p = Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime * 35f);

            Camera.main.GetComponent<CameraController>().lookPoint = p;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(time);

        pos.x = Hero.instance.transform.position.x;
        pos.y = Hero.instance.transform.position.y;

        // The target is recomputed each frame because the hero may move; the loop ends when
        // lookPoint catches it.
        while (Camera.main.GetComponent<CameraController>().lookPoint != pos) {

            pos.x = Hero.instance.transform.position.x;
            pos.y = Hero.instance.transform.position.y;

            pos += Camera.main.GetComponent<CameraController>().offset;

            Vector3 p = Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime * 35f);

            Camera.main.GetComponent<CameraController>().lookPoint = p;

            yield return new WaitForEndOfFrame();
        }

        Hero.instance.blockMovement = false;
        Camera.main.GetComponent<CameraController>().lookAtPlayer = true;


    }

    /// <summary>
    /// Same pan as the other overload, aimed at runPoint plus offset, e.g. (8,8,0) targets 8 right
    /// and 8 above runPoint; the hero's velocity is not zeroed first.
    /// </summary>
    IEnumerator CutScene(float time, Vector3 offset) {
        Vector3 pos = Camera.main.transform.position;
        pos.x = runPoint.x;
        pos.y = runPoint.y;

        pos += offset;

        Hero.instance.blockMovement = true;

        Camera.main.GetComponent<CameraController>().lookAtPlayer = false;

        while (Camera.main.GetComponent<CameraController>().lookPoint != pos) {
            Vector3 p = Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime * 35f);

            Camera.main.GetComponent<CameraController>().lookPoint = p;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(time);

        pos.x = Hero.instance.transform.position.x;
        pos.y = Hero.instance.transform.position.y;

        while (Camera.main.GetComponent<CameraController>().lookPoint != pos) {

            pos.x = Hero.instance.transform.position.x;
            pos.y = Hero.instance.transform.position.y;

            pos += Camera.main.GetComponent<CameraController>().offset;

            Vector3 p = Vector3.MoveTowards(Camera.main.GetComponent<CameraController>().lookPoint, pos, Time.deltaTime * 35f);

            Camera.main.GetComponent<CameraController>().lookPoint = p;

            yield return new WaitForEndOfFrame();
        }

        Camera.main.GetComponent<CameraController>().lookAtPlayer = true;
        Hero.instance.blockMovement = false;

    }

    /// <summary>
    /// Health can go below zero; any value at or under zero ends the fight.
    /// </summary>
    void TakeDamage(int damage) {
        health -= damage;

        if (health <= 0) {
            Die();
        }
    }

    /// <summary>
    /// Reports the win before destroying the boss, which also stops all its coroutines.
    /// </summary>
    void Die() {
        Game.instance.Win();
        Destroy(gameObject);
    }

    /// <summary>
    /// Plays the eat animation at once and deals 1000 damage to the hero half a second later.
    /// </summary>
    void Eat() {
        if (eated) {
            return;
        }

        eated = true;

        animator.SetInteger("state", 7);

        Invoke("EatDamage", .5f);
    }

    void EatDamage() {
        Hero.instance.TakeDamage(1000);
    }
    /// <summary>
    /// Shakes the camera with the configured step speed, power and time; Boss_1_5Helper forwards
    /// its Step here.
    /// </summary>
    public void Step() {
        Camera.main.GetComponent<CameraShake>().ShakeOnce(stepShakeSpeed, stepShakePower, stepShakeTime, new Vector2(0, 1));
    }

    void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position + eatPos, eatDist);
    }

    /// <summary>
    /// Moves the boss to a point on a jump arc and returns it. x and y are lerped between the ends,
    /// and y gets a triangular bump from PingPong that peaks at height when t is 0.5. E.g. with
    /// height 100, t 0.25 adds 50, t 0.5 adds 100 and t 1 adds 0. t is clamped to 1, and z comes
    /// from Vector3.one, so it is always 1.
    /// </summary>
    Vector3 GetJumpPos(Vector3 startPos, Vector3 endPos, float t, float height) {
        if (t > 1) {
            t = 1;
        }

        Vector3 pos = Vector3.one;
        pos.x = Mathf.Lerp(startPos.x, endPos.x, t);
        pos.y = Mathf.Lerp(startPos.y, endPos.y, t);
        pos.y += Mathf.PingPong(t * height * 2, height);

        transform.position = pos;

        return pos;
    }
}
