/*
 * Drives one enemy in a 2D side view: Update picks a target, StateManaging gates on doLogic,
 * takingDamage, block and state, and Fight chooses between walking in with MoveTo, a melee swing,
 * a shot or one of the optional special moves. Teleport, rising from underground, the midget hop
 * cycle and the wolf jump clear doLogic while a coroutine owns the transform and set it back when
 * done; the charge run instead blocks Fight through is_running, and flight moves the body from
 * FlyCor. An attack is split in two: MeleeAttack or StartShoot sets hitting and an animator state,
 * and Hit, called later (or at once with hitWithoutAnim), does the damage or fires. TakeDamage,
 * Die and the shared Game.instance.enemies_list tie enemies together for team and lion targeting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{

    /// <summary>
    /// Stunned and RandomWait are the states that stop StateManaging from calling Fight; Fighting
    /// is what stunned() returns to, and Moving is the state in which MoveTo may turn the enemy
    /// toward its direction of travel.
    /// </summary>
    public enum State
    {
        Moving,
        Fighting,
        Waiting,
        WaitingToFight,
        Stunned,
        RandomWait,
    }

    public MidgetLogic midgetLogic;
    /// <summary>
    /// Loot spawned by SpawnDrops when the enemy dies: each Drop entry is instantiated count times
    /// at the enemy's position, and force bounds the random launch handed to DropAnim.
    /// </summary>
    [System.Serializable]
    public class Drops
    {
        public float force;
        [System.Serializable]
        public class Drop
        {
            public GameObject obj;
            public int count;
        }
        public Drop[] drops;
    }
    public Drops drops;

    public Transform rotate_dummy;

    public WoolfJumpAttack woolfAttack;
    /// <summary>
    /// Holds the Rigidbody2D's isKinematic from before a wolf jump; WoolfAttackCor saves it and
    /// FinishWoolfAttackCor restores it, so the two calls must pair up.
    /// </summary>
    bool backup_kinematic;

    public AdvancedMoveLogic moveLogic;
    public TeamSettings teamSettings;
    public bool jumpOnCars;
    public LionOnlyForward lionMode;
    public CustomMeleeAttack customMelee;
    public RotationWhileMoving rotationWhileMoving;
    public HeavyWound heavyWound;
    public FlySettings fly;
    public bool cantChangeFacing;
    public bool attackOnlyGrounded;
    /// <summary>
    /// True while the hurt animation plays: set by TakeDamage, counted down through
    /// takingDamageTimer in Update, cleared by StopTakeDamage or SetIdle; while it is true
    /// StateManaging skips Fight.
    /// </summary>
    bool takingDamage;
    public float takingDamageTime;
    float takingDamageTimer;
    public Renderer[] bodyParts;
    /// <summary>
    /// Smoothed motion estimate written by LateUpdate from the change in position rather than read
    /// from the Rigidbody2D, so it also reflects moves made by setting transform.position;
    /// StateManaging feeds |x*3| to the animator's Speed.
    /// </summary>
    public Vector3 velocity;
    /// <summary>
    /// Chooses between acrobat animator states 401 and 402 in FlyMove: 0 selects 401, any other
    /// value 402.
    /// </summary>
    [HideInInspector]
    public int rand_trajectory_and_anim;


    public ShootSettings shoot_attack;

    public ChargeRunAttack charge_run;
    GameObject last_charge_fx;
    public Transform waypoint1;
    public Transform waypoint2;
    
    public float dieOffset;
    public bool toFirstWaypoint;
    /// <summary>
    /// When false, TakeDamage returns before doing anything, so the enemy takes no damage at all.
    /// </summary>
    [HideInInspector]
    public bool canBeKilled = true;
    public float speed = 2.0f;
    public int damage = 1;
    public bool facingRight = true;
    public float fireRate = 0.5f;
    public float killRadius = 5.0f;
    public State state;
    public Hero hero;
    public float nextFire;
    public int direction = 1;
    /// <summary>
    /// Set by Kill and cleared by Block; while it is set, touching the hero in OnCollisionEnter2D
    /// calls Die.
    /// </summary>
    bool kill;
    public GameObject marker;
    public bool heroSpotted;
    public Animator animator;
    /// <summary>
    /// Percent from 0 to 100: Attacked and DoTrick block when a uniform roll in [0,1] is below
    /// blockChance/100, so 25 blocks about one hit in four.
    /// </summary>
    public float blockChance;
    public bool block;
    public Vector3 startScale;
    public bool jumped;
    Vector3 lastPos;
    public float curspeed;
    public LayerMask jumpMask;
    public LayerMask hitMask = 1;
    public bool closestEnemy;
    public int scoreValue = 10;
    public bool selected;
    public int health;
    /// <summary>
    /// Health captured in Start as the reference for the HeavyWound percentage in TakeDamage.
    /// </summary>
    int originalHealth;

    public bool attackEnemy;
    public Enemy enemyToAttack;
    public Vector2 souls;
    public GameObject soulsEffect;
    public bool stun;
    public int specialRules; //Для босса: 0 - Пробивается блок, 1 - Враг, стан которого необходимо закончить, получает урон
    float stunTime;
    bool waited;
    public Color BaseColor = new Color(1,1,1,1);
    /// <summary>
    /// Copy of BaseColor taken in Start; hurtEffect returns the tint to this after the red flash.
    /// </summary>
    Color normalColor;
    public float spotRadius = 15.0f;
    public float jumpForce = 15.0f;
    public bool hitting;
    public float hitDist = 4;

    public GameObject deathEffect;
    public GameObject hitEffect;
    public Vector3 hitEffectOffset;
    /// <summary>
    /// Blocking is only allowed while this is true; TakeDamage clears it and SetIdle sets it again,
    /// so right after being hurt the enemy cannot block until it goes idle.
    /// </summary>
    public bool bCanBlock;
    public Vector3 blockParticlesOffset;
    public GameObject blockEffect;
    public bool died;
    public Vector2 diePushForce;
    public float rageValue = 10f;
    public List<Buff> buffs = new List<Buff>();

    public bool doLogic = true;

    public string fight_state = string.Empty;
    Vector3 startPosition;
    public Teleport teleport;
    public UpFromUnderground upFromUnder;
    Enemy closest_enemy;

    /// <summary>
    /// When true, Update skips the spotRadius check, so distance alone never calls OnSpotHero.
    /// </summary>
    public bool use_tombstone_trigger;

    public AudioClip[] onSpotHeroSound;
    public AudioClip[] onHitHeroSound;
    public AudioClip[] onKillHeroSound;
    public AudioClip[] onRandomBattleSound;
    public AudioClip[] onTakeDamageSound;
    public AudioClip[] onDieSound;

    /// <summary>
    /// A partisan stands frozen, with animator speed 0 from Start, until OnSpotHero sets the
    /// animator speed back to 1.
    /// </summary>
    public bool partisan;
    AudioClip sound;

    /// <summary>
    /// Die calls this. Each copy gets an upward force of drops.force plus a random sideways part in
    /// [-force, force]; with force 5 one drop might get (3, 5). The force only reaches objects that
    /// have a DropAnim, which receives it as initForce before Push.
    /// </summary>
    public void SpawnDrops()
    {
        for (int i = 0; i < drops.drops.Length; i ++)
        {
            for (int a = 0; a < drops.drops[i].count; a ++)
            {
                Debug.Log("Spawn Drops");
                Vector3 force = Vector3.up * drops.force + Vector3.right * Random.Range(-drops.force, drops.force);
                GameObject go = Instantiate(drops.drops[i].obj, transform.position, Quaternion.identity) as GameObject;
                if (go.GetComponent<DropAnim>())
                {
                    go.GetComponent<DropAnim>().initForce = force;
                    go.GetComponent<DropAnim>().Push();
                }
            }
        }
    }
   
    /// <summary>
    /// Order matters: the animator is resolved (own component, else the first child's) before
    /// partisan, lion and underground setup use it, and startScale, startPosition and
    /// originalHealth are captured before a teleport or burial moves the object. jumpOnCars turns
    /// movement off from the start, and joining Game.instance.enemies_list makes the enemy visible
    /// to team and lion targeting.
    /// </summary>
    public void Start()
    {
        if (jumpOnCars)
        {
            allowed_to_move = false;
        }
        if (Game.instance)
        {
            Game.instance.enemies_list.Add(this);
        }

        if (useDemonAttack && demonAttackAura)
        {
            demonAttackAura.SetActive(true);
        }

        hero = Hero.instance.GetComponent<Hero>();
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }
        if (!animator)
        {
            animator = transform.GetChild(0).GetComponent<Animator>();
        }
        if(partisan)
            animator.speed = 0f;
        startScale = transform.localScale;
        startPosition = transform.position;
        originalHealth = health;
        normalColor = BaseColor;
        if (transform.childCount > 0 && transform.GetChild(0).GetComponent<Enemy_AnimHelper>())
            transform.GetChild(0).GetComponent<Enemy_AnimHelper>().SetColor(BaseColor, 0);
        
        if (lionMode.on)
        {
            animator.SetInteger("state", -1);
        }

        // A teleport with onSpot waits for OnSpotHero; without it the enemy teleports as soon as
        // it starts.
        if (teleport.on && !teleport.onSpot)
        {
            StartTeleport();
        }


        // startPos keeps the real placement as the destination of Up, and the object is pushed
        // upDistance along upDirection away from it; with the defaults (down, 5) it starts 5 units
        // below, frozen until OnSpotHero starts the rise.
        if (upFromUnder.on)
        {
            upFromUnder.startPos = transform.position;

            transform.position = transform.position + upFromUnder.upDirection * upFromUnder.upDistance;
            InitUpFromUnder();
        }
        else if (fly.on && enabled)
        {
            // With onSpotAndSecondWaypointIsHero the flight is not started here; Up calls
            // StartFlying after a rise when fly.on is set.
            if(!fly.onSpotAndSecondWaypointIsHero)
                StartFlying(); 
        }
        
    }

    [HideInInspector]
    public bool overrideFacingRight;
    [HideInInspector]
    public float dist1;
    Transform target;
    public bool impHeavyFix;
    public GameObject attackEffect;
    public bool twoRandomAttacks;
    public bool twoRandomRangedAttacks;
    public bool hitWithoutAnim;

    /// <summary>
    /// Entry to the hop cycle: StartMidgetCor hops, Up slides the enemy sideways by upDistance,
    /// FinishMidgetCor hops again and flips currentDir, then StartMidget is invoked after
    /// delayBetweenRuns. With the defaults and currentDir -1 one pass covers about 10 + 5 + 10 = 25
    /// units to the left before the next pass heads right.
    /// </summary>
    private void StartMidget()
    {
        StartCoroutine("StartMidgetCor");
    }

    /// <summary>
    /// Follows curveUp over the same distance and duration as the first hop; currentDir flips only
    /// after it lands, so the next cycle runs the other way.
    /// </summary>
    IEnumerator FinishMidgetCor()
    {
        doLogic = false;
        rigidbody2D.isKinematic = false;
        Vector3 start_pos = transform.position;
        float t = 0f;
        while (t < 1f)
        {
            float value_y = midgetLogic.curveUp.Evaluate(t);
            transform.position = start_pos + new Vector3(t * midgetLogic.jumpDistance * midgetLogic.currentDir, value_y * midgetLogic.jumpHeight, 0f);
            yield return null;
            t += Time.deltaTime * midgetLogic.jumpSpeed;
        }

        rigidbody2D.isKinematic = true;
        doLogic = true;
        midgetLogic.currentDir *= -1f;

        Invoke("StartMidget", midgetLogic.delayBetweenRuns);
    }

    private void FinishMidget()
    {
        StartCoroutine("FinishMidgetCor");
    }

    /// <summary>
    /// Follows curveDown while moving jumpDistance in currentDir; t grows by deltaTime*jumpSpeed,
    /// so the hop lasts 1/jumpSpeed seconds, about 3.3 s at the default 0.3. cantChangeFacing holds
    /// the facing until the hop is done.
    /// </summary>
    IEnumerator StartMidgetCor()
    {
        doLogic = false;
        Vector3 start_pos = transform.position;
        cantChangeFacing = true;
        float t = 0f;
        while (t < 1f)
        {
            float value_y = midgetLogic.curveDown.Evaluate(t);
            transform.position = start_pos + new Vector3(t * midgetLogic.jumpDistance * midgetLogic.currentDir, value_y * midgetLogic.jumpHeight, 0f);
            yield return null;
            t += Time.deltaTime * midgetLogic.jumpSpeed;
        }

        // One second with physics on lets the body settle before it is frozen again.
        rigidbody2D.isKinematic = false;
        yield return new WaitForSeconds(1f);
        rigidbody2D.isKinematic = true;

        if (midgetLogic.currentDir < 0f)
        {
            facingRight = false; 
        }
        else
        {
            facingRight = true;
        }
        Facing();
        cantChangeFacing = false;

        // Reuses the underground rise as a sideways slide: startPos lies upDistance further along
        // currentDir, and Up moves there and then calls FinishMidget because midgetLogic.on is
        // set.
        upFromUnder.on = true;
        upFromUnder.upDirection = new Vector3(midgetLogic.currentDir, 0f, 0f);
        upFromUnder.startPos = transform.position + upFromUnder.upDirection * upFromUnder.upDistance;
        InitUpFromUnder();
        StartCoroutine("Up");
    }


    /// <summary>
    /// Fight calls this whenever woolfAttack.on is set and no jump is in progress; restarting the
    /// coroutine by name keeps a single jump running.
    /// </summary>
    private void WoolfAttackStart()
    {
        Debug.Log("start woolf attack " + Time.time);
        StopCoroutine("WoolfAttackCor");
        StartCoroutine("WoolfAttackCor");
    }

    /// <summary>
    /// Leaps to the hero's x as it was at the start: distance and sign are fixed once, so a hero
    /// who moves during the jump is not followed. Height follows curve scaled by jumpHeight, and
    /// the jump lasts 1/jumpSpeed seconds. isJumpInProgress and doLogic stay as set here until
    /// FinishWoolfAttack runs.
    /// </summary>
    private IEnumerator WoolfAttackCor()
    {
        woolfAttack.isJumpInProgress = true;
        doLogic = false;

        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        backup_kinematic = rigid.isKinematic;
        rigid.isKinematic = false;
        // This local speed only drives the animator: values at or below 0.05 fall back to 1, while
        // the loop below uses woolfAttack.jumpSpeed directly.
        float speed = 1f;
        if (woolfAttack.jumpSpeed > 0.05f)
        {
            speed = woolfAttack.jumpSpeed;
        }

        float backup_speed = animator.speed;
        animator.speed = speed;
        animator.SetInteger("state", 995);

        Vector3 start_pos = transform.position;


        float dist_to_target = Mathf.Abs(Hero.instance.transform.position.x - transform.position.x);
        float sign = Mathf.Sign(Hero.instance.transform.position.x - transform.position.x);

        cantChangeFacing = true;

        float t = 0f;
        while (t < 1f)
        {
            float value_y = woolfAttack.curve.Evaluate(t);
            transform.position = start_pos + new Vector3(t * dist_to_target * sign, value_y * woolfAttack.jumpHeight, 0f);
            yield return null;
            t += Time.deltaTime * woolfAttack.jumpSpeed;
        }

        if (woolfAttack.landFX)
        {
            Instantiate(woolfAttack.landFX, transform.position, Quaternion.identity);
        }

        animator.speed = backup_speed;

        cantChangeFacing = false;
    }

    /// <summary>
    /// Ends a wolf jump: logic and the saved kinematic flag come back at once, but isJumpInProgress
    /// stays true for jumpDelay seconds, which is the wait before Fight may jump again (3 s by
    /// default).
    /// </summary>
    public void FinishWoolfAttack()
    { 
        Debug.Log("woolf attack finishing " + Time.time);

        StopCoroutine("FinishWoolfAttackCor");
        StartCoroutine("FinishWoolfAttackCor");
    }

    public IEnumerator FinishWoolfAttackCor()
    {
        

        GetComponent<Rigidbody2D>().isKinematic = backup_kinematic;
        doLogic = true;
        yield return new WaitForSeconds(woolfAttack.jumpDelay);
        woolfAttack.isJumpInProgress = false;
    }

    /// <summary>
    /// Called from Start and from Up after a rise; stopping FlyCor by name first means a second
    /// call restarts the route instead of running two.
    /// </summary>
    public void StartFlying()
    {
        Debug.Log("start flying " + gameObject.name);
        StopCoroutine("FlyCor");
        StartCoroutine("FlyCor");
    }

    /// <summary>
    /// Each leg picks a waypoint, calls FlyMove every frame until within the threshold, snaps onto
    /// it and stops the body, then pauses for delayBetweenFlights (10 s by default), either
    /// standing still or still calling FlyMove toward the same waypoint.
    /// </summary>
    public IEnumerator FlyCor()
    {
        // The hero's transform becomes waypoint 1, so that leg chases the hero's live position.
        if (fly.onSpotAndSecondWaypointIsHero)
        {
            fly.waypoints[1] = Hero.instance.transform;
        }

        while (true)
        {
            fly.next_waypoint = fly.GetNextRandomWaypoint();

            // Random mode uses MoveTowards and may stop 1 unit short; ordered mode uses Lerp,
            // which slows as it closes in, and is snapped onto the waypoint once within 0.1.
            float threshold = 1f;
            if (!fly.random)
            {
                threshold = 0.1f;
            }

            while (Vector2.Distance(new Vector2(fly.next_waypoint.position.x, fly.next_waypoint.position.y), new Vector2(transform.position.x, transform.position.y)) > threshold)
            {
                FlyMove();
                yield return null;
            }

            transform.position = fly.next_waypoint.position;
            rigidbody2D.velocity = Vector2.zero;


            // This is the one way out of the endless loop. It runs only in non-random mode, once
            // the last waypoint is reached. The component then disables itself and takes the
            // waypoint's rotation.
            if (!fly.random && fly.current_waypoint_id >= fly.waypoints.Length - 1)
            {
                fly.on = false;
                enabled = false;
                
                transform.localScale = Vector3.one;
                transform.rotation = fly.next_waypoint.rotation;
                // An acrobat at its seat tells the wheel; the wheel assembles at the eighth.
                if (gameObject.name.Contains("Acrobat"))
                    FindObjectOfType<AcrobatWheelLogic>().ReadyNotify();
                yield break;
            }


            if (!fly.followWaypointWhileDelay)
            {
                yield return new WaitForSeconds(fly.delayBetweenFlights);
            }
            else
            {
                float t = 0f;
                while (t < fly.delayBetweenFlights)
                {
                    FlyMove();
                    yield return null;
                    t += Time.deltaTime;
                }     
            }
        }
       
    }

    /// <summary>
    /// Random mode moves at a fixed fly_speed units per second; ordered mode covers a fraction
    /// deltaTime*fly_speed/10 of the remaining gap each frame, about 1.7% at fly_speed 10 and 60
    /// fps, so it eases into each waypoint. The enemy faces the hero rather than its flight
    /// direction unless cantChangeFacing is set.
    /// </summary>
    private void FlyMove()
    {
        if (fly.random)
        {
            transform.position = Vector2.MoveTowards(transform.position, fly.next_waypoint.position, Time.deltaTime * fly.fly_speed);
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, fly.next_waypoint.position, Time.deltaTime * fly.fly_speed / 10f);
        }
        if (fly.align_rot_to_waypoint)
        {
            transform.rotation = fly.next_waypoint.rotation;
        }

        // Rolls one way when the waypoint is to the left and the other way when it is to the
        // right, at rollSpeed degrees per second.
        if (rotationWhileMoving.on)
        {
            if (fly.next_waypoint.position.x < transform.position.x)
            {
                transform.Rotate(new Vector3(0, 0, rotationWhileMoving.rollSpeed * Time.deltaTime));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, -rotationWhileMoving.rollSpeed * Time.deltaTime));
            }
        }


        if (!cantChangeFacing)
        {
            if (Hero.instance.transform.position.x < transform.position.x)
            {
                facingRight = false;
            }
            else
            {
                facingRight = true;
            }
        }

        // Acrobats heading for waypoint index 2 get animator state 401 or 402 on every frame of
        // that leg.
        if (gameObject.name.Contains("Acrobat") && fly.current_waypoint_id == 2)
        {
            if (rand_trajectory_and_anim == 0)
            {
                animator.SetInteger("state", 401);
            }
            else
            {
                animator.SetInteger("state", 402);
            }
        }


        Facing();
    }
    /// <summary>
    /// Marking the run active before the coroutine starts makes Fight return early every frame
    /// until the run ends; last_run_time is the base of the delayBetweenRuns wait that Fight
    /// checks.
    /// </summary>
    public void ChargeRunStart()
    {
        Debug.Log("charged run start!");
        charge_run.is_running = true;
        charge_run.last_run_time = Time.time;
        StopCoroutine("ChargeRunCor");
        StartCoroutine("ChargeRunCor");
    }

    /// <summary>
    /// Ends a run early, as when the hero is hit; stamping last_run_time restarts the wait, so with
    /// the default 10 s the next run can begin 10 s after this stop.
    /// </summary>
    public void ChargeRunStop()
    {
        if (charge_run.charge_stop_effect)
        {
            Instantiate(charge_run.charge_stop_effect, transform.position, Quaternion.identity);
        }


        if (charge_run.charge_trail_effect)
        {
            charge_run.charge_trail_effect.gameObject.SetActive(false);
        }

        StopCoroutine("ChargeRunCor");
        charge_run.is_running = false;
        charge_run.last_run_time = Time.time;
        animator.SetInteger("state", 0);
    }

    /// <summary>
    /// Runs in three phases: walk away from the hero, wait powerupDelay while the charge effect
    /// plays, then sprint at runSpeed while checking for contact. mod is +1 when the hero is to the
    /// right, so the walk-back heads left and the run heads right.
    /// </summary>
    private IEnumerator ChargeRunCor()
    {
        bool facing_right = Hero.instance.transform.position.x > transform.position.x;
        float mod = 1f;

        if (!facing_right)
        {
            mod = -1f;
        }

        float delta = Hero.instance.transform.position.x - transform.position.x;

        // The point passed is the hero's position mirrored through the enemy; because is_running
        // lets MoveTo turn facing toward its velocity, this turns the enemy away from the hero.
        MoveTo(new Vector2(transform.position.x - delta, transform.position.y), -1f, false); // move to far;

        float target_pos_x = transform.position.x - mod * charge_run.walkbackDistance;

        float t = 0f;
        // Each phase is also capped by time at distance / runSpeed seconds. The walk-back uses the
        // normal speed, so with walkbackDistance 20, runSpeed 10 and speed 2 it stops after 2 s,
        // about 4 units back. MoveTo also returns early while hitting or when movement is off, and
        // the cap still ends the loop.
        while (Mathf.Abs(transform.position.x - target_pos_x) > 0.5f && t < charge_run.walkbackDistance / charge_run.runSpeed)
        {
            MoveTo(new Vector2(target_pos_x, transform.position.y), -1f, false);
            Debug.DrawLine(transform.position, new Vector3(target_pos_x, transform.position.y, transform.position.z));
            t += Time.deltaTime;
            yield return null;
        }

        // A second mirrored move turns the enemy back toward the hero before the powerup.
        MoveTo(new Vector2(transform.position.x + delta, transform.position.y), -1f, false); // move to far

        if (charge_run.charge_powerup_effect)
        {
            // Placed 10 units along -z and parented so it follows the enemy.
            last_charge_fx = Instantiate(charge_run.charge_powerup_effect, transform.position + Vector3.forward * -10f, Quaternion.identity) as GameObject;
            last_charge_fx.transform.parent = transform;
        }

        yield return new WaitForSeconds(charge_run.powerupDelay);

        animator.SetInteger("state", 122);

        if (last_charge_fx)
        {
            Destroy(last_charge_fx);
        }

        if (charge_run.charge_trail_effect)
        {
            charge_run.charge_trail_effect.gameObject.SetActive(true);
            if (facingRight)
            {
                Vector3 v = charge_run.charge_trail_effect.eulerAngles;
                v.y = 180f;
                charge_run.charge_trail_effect.eulerAngles = v;
            }
            else
            {
                Vector3 v = charge_run.charge_trail_effect.eulerAngles;
                v.y = 0f;
                charge_run.charge_trail_effect.eulerAngles = v;
            }
        }

        // Measured from where the walk-back ended, so with the defaults the run covers 20 units
        // toward and past the hero over at most 2 s.
        target_pos_x = transform.position.x + mod * charge_run.runDistance;

        t = 0f;
        while (Mathf.Abs(transform.position.x - target_pos_x) > 0.5f && t < charge_run.runDistance / charge_run.runSpeed)
        {
            MoveTo(new Vector2(target_pos_x, transform.position.y), charge_run.runSpeed, false);
            t += Time.deltaTime;


            // The enemy's own layer is swapped to Ignore Raycast for the cast so the ray cannot
            // stop on its own collider, then restored.
            int backup_layer = gameObject.layer;
            gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            // Direction is transform.right times localScale.x times direction. Because
            // Facing() rotates 180 degrees around Y, transform.right already flips with facing.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right * transform.localScale.x * direction, 2f, hitMask);

            gameObject.layer = backup_layer;

            // Contact with the hero ends the run at once through ChargeRunStop, which also
            // restarts the wait.
            if (hit.transform != null && hit.transform == Hero.instance.transform)
            {
                Hero.instance.TakeDamage(charge_run.damage);
                ChargeRunStop();
                yield break;

            }
                


            yield return null;
        }

        // Reached when the run covers its distance or times out without touching the hero.
        if (charge_run.charge_stop_effect)
        {
            GameObject go = Instantiate(charge_run.charge_stop_effect,transform.position + Vector3.forward * -10f, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
        }
        CleanUpChargeRun();
        charge_run.is_running = false;
        charge_run.last_run_time = Time.time;
        animator.SetInteger("state", 0);
    }

    private void CleanUpChargeRun()
    {

        if (charge_run.charge_trail_effect)
        {
            charge_run.charge_trail_effect.gameObject.SetActive(false);
        }

        if (last_charge_fx)
        {
            Destroy(last_charge_fx);
        }
    }

    /// <summary>
    /// First half of a ranged attack: restarts the shot wait, sets hitting (which stops MoveTo) and
    /// picks animator state 12, or 12 or 122 at random. The projectile leaves only when Hit later
    /// sees one of those states and calls Shoot. A spawning effect left from an earlier call is
    /// destroyed before the new one is made.
    /// </summary>
    private void StartShoot()
    {
        if (!shoot_attack.on)
        {
            return;
        }
        shoot_attack.shootTimer = Time.time + shoot_attack.shootRate;

        Facing();
        hitting = true;
        if (twoRandomRangedAttacks)
        {
            int r = UnityEngine.Random.Range(0, 2);
            if (r == 0)
            {
                animator.SetInteger("state", 12);
            }
            else
            {
                animator.SetInteger("state", 122);               
            }
        }
        else
        {
         animator.SetInteger("state", 12);
        }
        if (shoot_attack.projSpawningEffect)
        {
            Vector3 offset = shoot_attack.spawningEffectOffset;
            offset.x *= transform.localScale.x;
            CleanUpShootChargeEffect();
            Vector3 start_pos = transform.position;
            if (shoot_attack.spawningEffectEmitPivot)
            {
                start_pos = shoot_attack.spawningEffectEmitPivot.position;
            }
            shoot_attack.spawningEffect = Instantiate(shoot_attack.projSpawningEffect, start_pos + offset, Quaternion.identity) as GameObject;
        }
        
    }


    /// <summary>
    /// Forces multipleShot on before firing; since Shoot checks multipleShot before sprayShot, this
    /// gives the full ring. It still does nothing when shoot_attack.on is false, or when
    /// impHeavyFix is set and the enemy is not hitting.
    /// </summary>
    public void ShootOnDeath()
    {
        shoot_attack.multipleShot.on = true;
        Shoot();
    }

    

    /// <summary>
    /// Second half of a ranged attack. The aim runs from the emit pivot (or the enemy's position)
    /// to the hero, flattened when horizontal is set. Precedence is multipleShot, then sprayShot,
    /// else a single bullet; only the single bullet uses this aim, as the patterns compute their
    /// own directions.
    /// </summary>
    public void Shoot()
    {
        if (!shoot_attack.on)
        {
            return;
        }
        if (impHeavyFix && !hitting)
            return;

        Vector3 start_pos = transform.position;
        if (shoot_attack.projectileEmitPivot)
        {
            start_pos = shoot_attack.projectileEmitPivot.position;
        }
        Facing();
           
        
        Vector2 dir;
        dir = Hero.instance.transform.position - start_pos;

        if (shoot_attack.horizontal)
        {
            dir.y = 0f;
        }
            
        

        // The wait restarts at the moment of firing as well as in StartShoot, so the next shot is
        // at least shootRate seconds from here.
        shoot_attack.shootTimer = Time.time + shoot_attack.shootRate;

        CleanUpShootChargeEffect();

        animator.SetInteger("state", 0);
        if (!shoot_attack.multipleShot.on)
        {
            if (!shoot_attack.sprayShot.on)
            {
                SpawnBullet(start_pos, dir);
            }
            else
            {
                StartCoroutine("BeginSprayShot");
            }
            
        }
        else
        {
            StartCoroutine("BeginMultipleShot");
        }
        

    }
    
    /// <summary>
    /// The bullet's forward axis points along dir. Arc shots get two forces, forward times
    /// arcShotForce*10 and up times arcShotYForceAngle*250, so the defaults give 1000 forward and
    /// 3750 up, and the bullet ignores collisions with this enemy. Projectile_EnergyBall bullets
    /// get this object as owner.
    /// </summary>
    public void SpawnBullet(Vector3 pos, Vector3 dir)
    {
        GameObject bullet = Instantiate(shoot_attack.projectile, pos, Quaternion.LookRotation(dir)) as GameObject;
        if (shoot_attack.arcShot)
        {
            bullet.rigidbody2D.AddForce(bullet.transform.forward * shoot_attack.arcShotForce * 10f);
            bullet.rigidbody2D.AddForce(Vector3.up * shoot_attack.arcShotYForceAngle * 250f);
            Physics2D.IgnoreCollision(bullet.collider2D, gameObject.collider2D);
        }
        

        Projectile_EnergyBall ball = bullet.GetComponent<Projectile_EnergyBall>();
        if (ball)
        {
            ball.owner = gameObject;
        }       
    }

    /// <summary>
    /// Fires a ring: directionCount bullets spaced 360/directionCount degrees apart starting from
    /// straight up (8 gives 45-degree steps), repeated shotsPerDirection times with
    /// delayBetweenShots between rings. The start point is read once, so later rings leave from the
    /// same place even if the enemy moves.
    /// </summary>
    public IEnumerator BeginMultipleShot()
    {
        Vector3 bullet_start_pos = transform.position;
        if (shoot_attack.multipleShot.bulletEmitPivot)
        {
            bullet_start_pos = shoot_attack.multipleShot.bulletEmitPivot.position;
        }

        for (int i = 0; i < shoot_attack.multipleShot.shotsPerDirection; i ++)
        {
            float angle_step = 360f / shoot_attack.multipleShot.directionCount;
            for (int a = 0; a < shoot_attack.multipleShot.directionCount; a ++)
            {
                Vector3 dir = Vector3.up;
                dir = Quaternion.Euler(new Vector3(0, 0, angle_step * a)) * dir;

                SpawnBullet(bullet_start_pos, dir);
            }

            

            yield return new WaitForSeconds(shoot_attack.multipleShot.delayBetweenShots);

        }
    }

    /// <summary>
    /// Fires a fan around the facing direction: angles start at -spray_angle/2 and grow by
    /// spray_angle/directionCount, so 30 degrees and 8 directions give -15, -11.25, and so on up to
    /// 11.25. Facing is read for each bullet, so turning during a volley changes the later rings.
    /// </summary>
    public IEnumerator BeginSprayShot()
    {

        Vector3 bullet_start_pos = transform.position;
        if (shoot_attack.sprayShot.bulletEmitPivot)
        {
            bullet_start_pos = shoot_attack.sprayShot.bulletEmitPivot.position;
        }

        for (int i = 0; i < shoot_attack.sprayShot.shotsPerDirection; i++)
        {
            float angle_step = shoot_attack.sprayShot.spray_angle / shoot_attack.sprayShot.directionCount;
            for (int a = 0; a < shoot_attack.sprayShot.directionCount; a++)
            {
                Vector3 dir = Vector3.right;
                if (!facingRight)
                {
                    dir = -Vector3.right;
                }
                dir = Quaternion.Euler(new Vector3(0, 0, angle_step * a - shoot_attack.sprayShot.spray_angle * 0.5f)) * dir;

                SpawnBullet(bullet_start_pos, dir);
            }



            yield return new WaitForSeconds(shoot_attack.sprayShot.delayBetweenShots);

        }
    }


    #region Teleport
    /// <summary>
    /// The destination is drawn before the first delay, so the landing effect and the final
    /// position use the same point. Steps are init effect, hide sprite, landing effect, move, show
    /// sprite; with every delay at its default of 1 the move comes 4 s after the call. doLogic,
    /// cleared by StartTeleport, comes back only at the end.
    /// </summary>
    private IEnumerator TeleportCor()
    {
        int rand = Random.Range(0, teleport.teleportPoints.Length);
        yield return new WaitForSeconds(teleport.delayBeforeInit);

        if (teleport.fxInit)
        {
            Instantiate(teleport.fxInit, transform.position, Quaternion.identity);
        }

        yield return new WaitForSeconds(teleport.delayBeforeHide);

        GetComponent<SpriteRenderer>().enabled = false;

        yield return new WaitForSeconds(teleport.delayBeforeTeleport);

        if (teleport.fxLand)
        {
            Instantiate(teleport.fxLand, teleport.teleportPoints[rand].position, Quaternion.identity);
        }

        yield return new WaitForSeconds(teleport.delayBeforeTeleport2);

        transform.position = teleport.teleportPoints[rand].position;
        // Parenting after the move keeps the new world position, and from then on the enemy moves
        // with that parent.
        if (teleport.parent_after_teleport)
        {
            transform.parent = teleport.parent_after_teleport;
        }

        // Clears the same allowed_to_move flag that jumpOnCars clears in Start, leaving MoveTo
        // inert.
        if (teleport.disable_move_after_teleport)
        {
            allowed_to_move = false;
        }

        GetComponent<SpriteRenderer>().enabled = true;

        doLogic = true;
    }


    public void StartTeleport()
    {
        doLogic = false;
        StartCoroutine("TeleportCor");
    }
    #endregion



    #region Up

    /// <summary>
    /// Freezes the enemy for a rise: kinematic so gravity does not pull it, animator paused and
    /// logic off until Up finishes.
    /// </summary>
    void InitUpFromUnder()
    {
        rigidbody2D.isKinematic = true;
        animator.speed = 0f;
        doLogic = false;
    }
    /// <summary>
    /// Moves the enemy at up_speed back to startPos, resumes the animator, returns to state 0 and
    /// waits thinkAfterUpDelay (3 s by default) before logic and physics resume. It ends by
    /// starting flight or the next midget hop, which is how both features chain onto a rise.
    /// </summary>
    IEnumerator Up()
    {
        // up is set before the delay, so damage taken during the whole rise skips the hurt
        // animation.
        upFromUnder.up = true;
        yield return new WaitForSeconds(upFromUnder.up_delay);
        if (upFromUnder.useUpAnimation)
        {
            animator.SetInteger("state", 23);
        }
        if (upFromUnder.up_fx)
        {
            Instantiate(upFromUnder.up_fx, transform.position - upFromUnder.upDirection * upFromUnder.up_fx_offset, Quaternion.identity);
        }
            

        animator.speed = 1f;
        while (Vector2.Distance(transform.position,  upFromUnder.startPos) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, upFromUnder.startPos, Time.deltaTime * upFromUnder.up_speed);
            yield return null;
        }

        animator.SetInteger("state", 0);
        yield return new WaitForSeconds(upFromUnder.thinkAfterUpDelay);
        doLogic = true;
        rigidbody2D.isKinematic = false;

        if (fly.on)
        {
            StartFlying();
        }
        if(midgetLogic.on)
        {
            FinishMidget();
        }
    }
    #endregion

    void OnDestroy()
    {
    
    }

   
    /// <summary>
    /// Compares x only; a target at exactly the same x is not in front, which also keeps the lion
    /// search from picking this enemy itself.
    /// </summary>
    public bool IsTargetInFrontOfMe(Transform target)
    {
        if ((facingRight && target.position.x > transform.position.x || !facingRight && target.position.x < transform.position.x))    // target is forward, attack him
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Per frame: stop if the game is won or lost, refresh team or lion targets, run the hurt
    /// timer, drop invalid targets, then StateManaging, spotting, and facing when not mid-attack.
    /// </summary>
    public void Update()
    {

        // Deactivating the object stops Update for every enemy once the round is decided.
        if (Game.instance.win || Game.instance.dead)
        {
            gameObject.SetActive(false);
            return;
        }

        // Team search looks at every registered enemy of another team and takes the nearest within
        // 1000 units; when none is found, searchEnemyAnimal is turned off and Fight goes back to
        // the hero.
        if (teamSettings.on && heroSpotted && teamSettings.searchEnemyAnimal)
        {
            enemyToAttack = null;
            attackEnemy = false;

            float min_dist = 1000f;

            closest_enemy = null;

            for (int i = 0; i < Game.instance.enemies_list.Count; i++)
            {
                if (teamSettings.team == Game.instance.enemies_list[i].teamSettings.team) // same team
                {
                    continue;
                }
                
                float dist = Vector2.Distance(transform.position, Game.instance.enemies_list[i].transform.position);
                if (dist < min_dist)
                {
                    min_dist = dist;
                    closest_enemy = Game.instance.enemies_list[i];
                }
                
                
            }

            
            if (closest_enemy)
            {
                enemyToAttack = closest_enemy;
                attackEnemy = true;
            }
            else
            {
                attackEnemy = false;
                teamSettings.searchEnemyAnimal = false;
            }
        }


        if (takingDamage)
        {
            takingDamageTimer -= Time.deltaTime;
            if (takingDamageTimer <= 0f)
            {
                StopTakeDamage();
            }
        }

        // Lion mode only considers enemies in front and nearer than the hero; if none qualifies,
        // enemyToAttack stays null and Fight targets the hero.
        if (lionMode.on && heroSpotted)
        {
            enemyToAttack = null;
            attackEnemy = false;

            bool no_target = true;
            float dist = Vector2.Distance(transform.position, hero.transform.position);

            float min_dist = dist;

            closest_enemy = null;

            for (int i = 0; i < Game.instance.enemies_list.Count; i++)
            {
                if (!IsTargetInFrontOfMe(Game.instance.enemies_list[i].transform))
                {
                    continue;
                }

                float enemyDist = Vector2.Distance(transform.position, Game.instance.enemies_list[i].transform.position);
                if (enemyDist < min_dist)
                {
                    no_target = false;
                    min_dist = enemyDist;
                    closest_enemy = Game.instance.enemies_list[i];
                }


            }
            
            if (!no_target)
            {
                enemyToAttack = closest_enemy;
                attackEnemy = true;
            }
        }

        // A target that is gone or is this enemy itself cannot be attacked.
        if (enemyToAttack == null)
        {
            attackEnemy = false;
        }

        if (enemyToAttack && enemyToAttack.transform == transform)
        {
            attackEnemy = false;
        }

        if (hero == null)
        {
            return;
        }
        StateManaging();
        // heroSpotted gates this, so OnSpotHero is not repeated while it stays true.
        if (Vector2.Distance(transform.position, hero.transform.position) < spotRadius && !heroSpotted && !use_tombstone_trigger)
        {
            OnSpotHero();
        }

        if (!hitting)
        {
            Facing();
        }
    }

    /// <summary>
    /// Wakes the enemy: heroSpotted lets StateManaging start fighting, a partisan unfreezes, and
    /// whatever waits for the hero begins: on-spot teleport, the lion's death timer, the rise from
    /// underground and the midget hops.
    /// </summary>
    protected virtual void OnSpotHero()
    {
        heroSpotted = true;

        if (partisan)
            animator.speed = 1f;

        if (teleport.on && teleport.onSpot)
        {
            StartTeleport();
        }

        // Die is scheduled dieTime seconds after spotting, 10 by default.
        if (lionMode.on)
        {
            Invoke("Die", lionMode.dieTime);
        }

        // The played clip's length sets Game.instance.nextTimeToPlaySpotSound, and a spot sound
        // only plays when Game.instance.CanPlayNextSpotSound allows it, so the gate is shared by
        // all enemies.
        if (onSpotHeroSound.Length > 0)
        {
            if (Game.instance.CanPlayNextSpotSound)
            {
                float delay = PlaySoundInstance(onSpotHeroSound);
                Game.instance.nextTimeToPlaySpotSound = Time.time + delay;
            }
        }

        if(upFromUnder.on && !upFromUnder.up)
            StartCoroutine("Up");
        animator.SetInteger("state", 0);

        if (midgetLogic.on)
        {
            StartMidget();
        }
    }

    
    private void OnHitHero()
    {
        if (onHitHeroSound.Length > 0)
        {
            PlaySoundInstance(onHitHeroSound);
        }
    }

    public void OnKillHero()
    {
        if (onKillHeroSound.Length > 0)
        {
            PlaySoundInstance(onKillHeroSound);
        }
    }
    /// <summary>
    /// Plays a random clip from the array on a new, temporary GameObject that is destroyed once the
    /// clip ends, and returns the clip length, or 0 when the chosen entry is null. Callers check
    /// Length &gt; 0 first because an empty array makes Range return 0 and the indexing throw.
    /// </summary>
    public float PlaySoundInstance(AudioClip[] sound_array)
    {
        int rand = Random.Range(0, sound_array.Length);
        if (!sound_array[rand])
        {
            return 0f;
        }
        sound = sound_array[rand];
        GameObject go = new GameObject(sound.name);
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<AudioSource>();
        if (go.audio && sound)
        {
            go.audio.clip = sound;
            go.audio.Play();
        
            Destroy(go, sound.length);
            
            return sound.length;
        }
        return 0f;
    }
    /// <summary>
    /// Runs after all Update calls: applies the death push, pins z for flying enemies and refreshes
    /// the velocity estimate.
    /// </summary>
    void LateUpdate()
    {
        if (overrideFacingRight)
        {
            Vector3 s = transform.localScale;
            s.x = 1f;
            transform.localScale = s;
        }

        // Disabling the component ends Update and LateUpdate, so the push velocity is set once;
        // its x is scaled by -localScale.x.
        if (died)
        {
            rigidbody2D.velocity = new Vector2(-transform.localScale.x * diePushForce.x, diePushForce.y);
            animator.SetInteger("state",5);
            enabled = false;
        }

        if (fly.on && fly.fixedZ)
        {
            Vector3 pos = transform.position;
            pos.z = startPosition.z;
            transform.position = pos;
        }



        // Frame displacement times 10 is blended in with weight deltaTime*30, about half per frame
        // at 60 fps, so the value follows motion a couple of frames behind.
        velocity = Vector3.Lerp(velocity, (transform.position - lastPos) * 10f, Time.deltaTime * 30f);
        lastPos = transform.position;
    }

    /// <summary>
    /// Unparents the enemy and makes its collider a trigger for t seconds so it drops through what
    /// it stood on, then makes it solid again.
    /// </summary>
    public void Fall(float t)
    {
        StartCoroutine(Falling(t));
    }

    IEnumerator Falling(float t)
    {
        transform.parent = null;
        collider2D.isTrigger = true;
        yield return new WaitForSeconds(t);
        collider2D.isTrigger = false;
    }

    void DoBehaviour()
    {
        doLogic = true;
    }
    /// <summary>
    /// Gate in front of Fight: nothing runs while a coroutine holds doLogic off or while the hurt
    /// animation plays, and Fight is skipped while blocking, stunned or in RandomWait. Subclasses
    /// override this to put their own logic first.
    /// </summary>
    public virtual void StateManaging()
    {
        if (!doLogic)
        {
            return;
        }
        // Landing resets animator state 42 to idle once GroundTransfomation reports ground.
        if (GetComponent<GroundTransfomation>())
        {
            if (GetComponent<GroundTransfomation>().ground != null)
            {
                if (animator.GetInteger("state") == 42)
                {
                    animator.SetInteger("state", 0);
                }
            }
        }
        
        if(takingDamage)
        {
            return;
        }
        if (heroSpotted || attackEnemy)
        {
            
            if (!block && hero && state != State.Stunned && state != State.RandomWait)
            {
                Fight();
				if (animator)
				{
				
					animator.SetFloat("Speed", Mathf.Abs(velocity.x * 3f));
				}
            }
        }
    }

    /// <summary>
    /// While the hero is airborne and within killRadius this enemy becomes hero.interactionObject;
    /// it gives the slot up when the hero leaves the radius or lands, but only if it still holds
    /// it, so it does not clear another enemy's claim. The marker shows for the current claim or
    /// while selected.
    /// </summary>
    void Interaction()
    {
        if (!hero.grounded)
        {
            if (Vector2.Distance(hero.transform.position, transform.position) < killRadius)
            {
                hero.interactionObject = gameObject;
            }
            if (Vector2.Distance(hero.transform.position, transform.position) > killRadius && hero.interactionObject == gameObject)
            {
                hero.interactionObject = null;
            }
        } 
        else if (hero.interactionObject == gameObject)
        {
            hero.interactionObject = null;
        }

        if (marker)
        {
            if (hero.interactionObject == gameObject || selected)
            {
                marker.SetActive(true);
            }
            else
            {
                marker.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Turns the whole transform instead of flipping scale; Update calls this each frame the enemy
    /// is not hitting, so a change to facingRight shows once the attack ends.
    /// </summary>
    protected void Facing()
    {
        if (facingRight)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }



    /// <summary>
    /// Invoked by Hit attackTimeLength seconds after the damaging object is enabled, 4 s by
    /// default.
    /// </summary>
    private void DelayedCancel_CustomMelee()
    {
        customMelee.damaging_object.gameObject.SetActive(false);
    }

    /// <summary>
    /// Target is the hero unless team search is active, and enemyToAttack takes over whenever
    /// attackEnemy is set. Special moves come first and return: a charge run once its wait has
    /// passed, then a wolf jump when none is in progress. Otherwise distance decides: inside
    /// hitDist it closes in or swings, beyond it but within shootDistance it shoots, beyond both it
    /// walks toward the target unless it flies.
    /// </summary>
    public virtual void Fight()
    {
       
        // With attackOnlyGrounded an airborne enemy neither attacks nor moves this frame.
        if (GetComponent<GroundTransfomation>() && !GetComponent<GroundTransfomation>().Grounded() && attackOnlyGrounded)
        {
            return;
        }
        if ((!attackEnemy && hero == null) || (attackEnemy && enemyToAttack == null))
        {
            return;
        }

        if (charge_run.on)
        {
            if (charge_run.is_running)
            {
                return;
            }
        }

        target = null;
        if (!teamSettings.on || (teamSettings.on && !teamSettings.searchEnemyAnimal) )
        {
            target = hero.transform;
        }
        if (attackEnemy)
        {
            target = enemyToAttack.transform;
        }


        if (target == null)
        {
            return;
        }

        if (!lionMode.on && !cantChangeFacing)
        {
            if (target.position.x - transform.position.x < 0f)
            {
                facingRight = false;
            }
            else
            {
                facingRight = true;
            }
        }
      
        if (charge_run.on)
        {
            if (!charge_run.is_running)
            {
                if (Mathf.Abs(Time.time - charge_run.last_run_time) > charge_run.delayBetweenRuns)
                {
                    ChargeRunStart();
                    return;
                }
            }
        }

        if (woolfAttack.on)
        {
            if (!woolfAttack.isJumpInProgress)
            {
                WoolfAttackStart();
                return;
            }
        }

        Vector2 target_pos_2d = target.position;
        dist1 = Vector2.Distance(target_pos_2d, transform.position);

        bool in_attack_range = (dist1 < hitDist) || (shoot_attack.on && (dist1 < shoot_attack.shootDistance));

        // _do_attack only matters in lion mode, and then checks the hero rather than
        // enemyToAttack; with a target enemy set it stays true.
        bool _do_attack = true;
        if (enemyToAttack == null)
        {
            _do_attack = IsTargetInFrontOfMe(Hero.instance.transform);
        }

        if (in_attack_range && (!lionMode.on || (lionMode.on && _do_attack)))// target is forward, attack him
        {
                

                waited = false;


                // A heavily wounded enemy stands still inside attack range instead of attacking.
                if (heavyWound.on && heavyWound.woundedDisableAttack)
                {
                    return;
                }


                // Inside hitDist there is an outer ring of width meleeMoveDistanceOffset where it
                // keeps walking in: with hitDist 4 and offset 1 it moves at 3.5 and swings at 2.5
                // once Time.time passes nextFire. With customMelee this only sets the wait and
                // state 2, and Hit later enables the damaging object.
                if (dist1 < hitDist)
                {
                    if (dist1 > (hitDist - meleeMoveDistanceOffset))
                    {
                        MoveTo(target.position);
                    }
                    else if (Time.time > nextFire)
                    {
                        if (!customMelee.on)
                        {
                            MeleeAttack();
                        }
                        else
                        {
                            nextFire = Time.time + fireRate;
                            animator.SetInteger("state", 2);
                        }
                    }
                }
                else if (shoot_attack.on)
                {
                    if (Time.time > shoot_attack.shootTimer)
                    {
                        StartShoot();
                    }
                }
        }
        else
        {
           

            // A lion never turns: out of range it walks toward a point 10 units ahead in its
            // current facing.
            if (lionMode.on && heroSpotted)
            {
                Vector2 pos = transform.position;
                if (facingRight)
                {
                    pos.x += 10f;
                }
                else
                {
                    pos.x -= 10f;
                }
                MoveTo(pos);
            }
            else if(!fly.on)
            {
                // For impHeavyFix, walking out of range also clears hitting, which lets MoveTo
                // act; Shoot then refuses to fire until hitting is set again.
                if (impHeavyFix) 
                {
                    hitting = false;
                }
                MoveTo(target.position);
            }
        }


        // Leaving state 12, for a hurt or idle state for example, removes a leftover charge
        // effect.
        if (animator.GetInteger("state") != 12)
        {
            CleanUpShootChargeEffect();
        }
        
    }

    private void CleanUpShootChargeEffect()
    {
        if (shoot_attack.on && shoot_attack.spawningEffect != null)
        {
            Destroy(shoot_attack.spawningEffect);
        }
    }

    /// <summary>
    /// First half of a melee swing: sets hitting so MoveTo stops, restarts the fireRate wait,
    /// zeroes horizontal speed and sets animator state 2, or 2 or 22 at random with
    /// twoRandomAttacks. Damage is dealt in Hit, right away only when hitWithoutAnim is set.
    /// </summary>
    protected virtual void MeleeAttack()
    {
        if (died)
        {
            return;
        }
        Facing();
        hitting = true;
        nextFire = Time.time + fireRate;
        Vector2 vel = rigidbody2D.velocity;
        vel.x = 0f;
        rigidbody2D.velocity = vel;
        if (animator)
        {
            if (twoRandomAttacks)
            {
                int r = UnityEngine.Random.Range(0, 2);
                if (r == 0)
                {
                    animator.SetInteger("state", 2);
                }
                else
                {
                    animator.SetInteger("state", 22);
                }

            }
            else
            {
                animator.SetInteger("state", 2);
            }

        }

        if (hitWithoutAnim)
        {
            Hit();
        }
    }
    
    /// <summary>
    /// Plays a hit sound, hurts the hero with this enemy as source, then sends ApplyBuffs to this
    /// object; DontRequireReceiver means no error when no component handles it.
    /// </summary>
    protected void DoDamage()
    {
        OnHitHero();
        hero.TakeDamage(damage, this);
        transform.SendMessage("ApplyBuffs", SendMessageOptions.DontRequireReceiver);
    }   
    
   

    /// <summary>
    /// The offset and the effect's facing are mirrored by -localScale.x, and the effect is parented
    /// so it moves with the enemy; SpawnBlockEffect below places its effect the same way.
    /// </summary>
    private void SpawnHitEffect()
    {

        if (hitEffect)
        {
            GameObject go = Instantiate(hitEffect, hitEffectOffset * -transform.localScale.x + transform.position, Quaternion.LookRotation(transform.right * -transform.localScale.x)) as GameObject;
            go.transform.parent = transform;
        }
    }

    private void SpawnBlockEffect()
    {
        if (blockEffect)
        {
            GameObject go = Instantiate(blockEffect, blockParticlesOffset * -transform.localScale.x + transform.position, Quaternion.LookRotation(transform.right * -transform.localScale.x)) as GameObject;
            go.transform.parent = transform;
        }
    }

    private void SetIdleKostylForPirateBomb()
    {
        animator.SetInteger("state", 0);
    }

    /// <summary>
    /// With this set, hero hits do nothing unless demon attack is enabled or the hero is on the
    /// skate.
    /// </summary>
    public bool no_damage_from_hands;
    public bool no_damage_from_demon;
    [HideInInspector]
    public bool demonAttackEnabled;
    /// <summary>
    /// With this set, hero damage only lands while demonAttackEnabled is true; Start shows
    /// demonAttackAura, and hurtEffect uses the block effect instead of the hit effect.
    /// </summary>
    public bool useDemonAttack;
    public GameObject demonAttackAura;

    public bool fade_on_death;
    public bool instant_death;
    public bool sendDeathEventToRoot;
    public float meleeMoveDistanceOffset;

    /// <summary>
    /// Floating text, shot cancel and sound happen for every call that gets past died and
    /// canBeKilled, even when the checks below let no health through. Then health drops, heavy
    /// wound and death are checked, a team attacker becomes the new target, and the hurt animation
    /// and red flash run.
    /// </summary>
    public virtual void TakeDamage(int count, GameObject attacker, bool critical = false)
    {
        if (died)
        {
            return;
        }

        if (!canBeKilled)
        {
            Debug.Log("can't take dmg because I'm acrobat, nigga!");
            return;
        }

        if (!critical)
        {
            GUIManager.instance.SpawnFloatingText(count.ToString(), 50, 
                                                  Color.red, transform.position + Vector3.up * 2f, 
                                                  true, 0.2f, 10f);
        }
        else
        {
            GUIManager.instance.SpawnFloatingText(count.ToString(), 150, 
                                                  Color.red, transform.position + Vector3.up * 2f, 
                                                  true, 0.2f, 15f);
        }

        // Getting hit cancels a charging shot and pushes the next one shootRate seconds out.
        if (shoot_attack.on)
        {
            CleanUpShootChargeEffect();
            shoot_attack.shootTimer = Time.time + shoot_attack.shootRate;
        }

        if (onTakeDamageSound.Length > 0)
        {
            PlaySoundInstance(onTakeDamageSound);
        }
        // damage from hero
        if (attacker == Hero.instance.gameObject || demonAttackEnabled) 
        {
            // aggro on hero if was attacking enemy
            if (teamSettings.on)
            {
                if (teamSettings.searchEnemyAnimal)
                {
                    teamSettings.searchEnemyAnimal = false;
                    attackEnemy = false;
                    enemyToAttack = null;
                }
            }

            // Worked cases for hero damage: no_damage_from_hands without the skate blocks it
            // unless demon attack is enabled; otherwise useDemonAttack false always takes damage,
            // and useDemonAttack true takes it only with demonAttackEnabled. So a demon-only enemy
            // hit by plain hands loses nothing.
            if (demonAttackEnabled == false &&  no_damage_from_hands && (Hero.instance.onSkate == false))
            {
                // do nothing
            }
            else if (demonAttackEnabled && useDemonAttack || (useDemonAttack == false))
            {
                health -= count;
            }
            else
            {
                // do nothing
            }
        }
        // someone else
        else
        {

            Debug.LogError("dmg from bot or env!");
            // Damage from any other source, other enemies included, is applied without the hand or
            // demon checks.
            health -= count;
        }



        bool can_play_hurt_anim = true;
        if (heavyWound.on && !heavyWound.woundedDisableAttack)
        {
            // percent_damaged is the share of originalHealth lost: going from 20 to 4 gives 0.8,
            // above the default 0.75, so the enemy is crippled. Setting woundedDisableAttack also
            // closes this check, so the parts are destroyed and the idle swap happens once.
            float percent_damaged = 1f - (((float)health) / (float)originalHealth);
            if (percent_damaged > heavyWound.hpPercentDamagedToCripple / 100f)
            {
                heavyWound.woundedDisableAttack = true;

                if (heavyWound.changeIdleAnim)
                {
                    int rand = Random.Range(0, 2);
                    can_play_hurt_anim = false;
                    if (rand == 0)
                    {
                        animator.SetInteger("state", 333);
                    }
                    else
                    {
                        animator.SetInteger("state", 334);
                    }
                }

                foreach (Transform part in heavyWound.disabledPartsOnHeavyWound)
                {
                    Destroy(part.gameObject);
                }
            }
        }

        // Any hit removes the ability to block until SetIdle restores it.
        bCanBlock = false;
        if (health <= 0)
        {
            // Die runs before the kill is credited to the hero and before the attacker is told
            // through ClearTarget to drop this target.
            Die();
            if (attacker == Hero.instance.gameObject)
            {
                Hero.instance.OnKillEnemy();
            }

            if (attacker != null)
            {
                attacker.SendMessage("ClearTarget", this, SendMessageOptions.DontRequireReceiver);
            }
        }
        // A team enemy turns on whichever Enemy hit it, replacing its current target.
        if (attacker != null && teamSettings.on && attacker.transform.GetComponent<Enemy>())
        {
            attackEnemy = true;
            enemyToAttack = attacker.transform.GetComponent<Enemy>();
        }

        // With a hurt duration set, damage interrupts a swing or shot in progress.
        if (takingDamageTime > 0f)
        {
            hitting = false;
        }
        if (upFromUnder.up)
        {
            can_play_hurt_anim = false;
        }

        // The hurt state restarts from its first frame; Update ends it through StopTakeDamage
        // after takingDamageTime, and a zero duration ends it on the next frame.
        if (can_play_hurt_anim)
        {
            takingDamage = true;
            animator.SetInteger("state", 4);
            animator.ForceStateNormalizedTime(0f);
        }
        takingDamageTimer = takingDamageTime;
        Vector3 v = rigidbody2D.velocity;
        v.x = 0f;
        rigidbody2D.velocity = v;

        StopCoroutine("hurtEffect");
        StartCoroutine("hurtEffect");
    }

    public virtual void TakeDamageCritical(int count, GameObject attacker)
    {
        TakeDamage(count, attacker, true);
    }

    public virtual void StopTakeDamage()
    {
        animator.SetInteger("state", 0);
        takingDamage = false;
    }

    /// <summary>
    /// Second half of an attack. customMelee enables its damaging object for attackTimeLength and
    /// ends the swing; a shooting state (12 or 122) fires through Shoot; otherwise it is a melee
    /// strike that stamps lastAttackTime for moveLogic and deals damage.
    /// </summary>
    public virtual void Hit()
    {
        if (customMelee.on)
        {
            customMelee.damaging_object.gameObject.SetActive(true);
            Invoke("DelayedCancel_CustomMelee", customMelee.attackTimeLength);
            hitting = false;
            return;
        }

        if (animator.GetInteger("state") == 12 || animator.GetInteger("state") == 122)
        {
            Shoot();
            return;
        }
        moveLogic.lastAttackTime = Time.time;
        int backup_layer = gameObject.layer;
        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // Reach is 6*startScale.x units along the facing direction, so an enemy placed at double
        // size reaches 12; the layer swap keeps the ray off its own collider.
        RaycastHit2D hit = Physics2D.Raycast((Vector2)transform.position + Vector2.right * transform.localScale.x, transform.right * transform.localScale.x, 6f * startScale.x, hitMask);
        gameObject.layer = backup_layer;


        // An enemy target is hurt directly, without the ray; in team mode damage above 1 is halved
        // with integer division, so 5 becomes 2 and 1 stays 1. It also gets a TakeDamageEnemy
        // message with that amount.
        if (enemyToAttack && attackEnemy)
        {
            int dmg = damage;
            if (teamSettings.on && dmg > 1)
            {
                dmg = dmg / 2;
            }
            enemyToAttack.transform.SendMessage("TakeDamageEnemy", dmg, SendMessageOptions.DontRequireReceiver);
            enemyToAttack.TakeDamage(dmg, gameObject);
        }

       
        if (attackEffect)
        {
            GameObject attackEffectGo = Instantiate(attackEffect, transform.position + transform.right, Quaternion.LookRotation(-transform.right)) as GameObject;
            attackEffectGo.transform.parent = transform;
        }

        if (hit.collider == null)
        {
            Debug.Log("hit collider=null");
        }

        // Whatever the ray hits first decides: the hero takes damage with sound and buffs through
        // DoDamage, and another Enemy takes plain damage.
        if (hit.collider != null)
        {
            if (hit.transform != transform)
            {
                if (hit.transform == hero.transform)
                {                
                    DoDamage();
                }
                else if (hit.transform.GetComponent<Enemy>())
                {
                    hit.transform.GetComponent<Enemy>().TakeDamage(damage, gameObject);
                }
            }
        }
        if (animator)
        {
            animator.SetInteger("state", 0);
        }
        
    }

    /// <summary>
    /// TakeDamage of a victim that died sends this, so an attacker stops aiming at it; it only acts
    /// when the victim is the current target.
    /// </summary>
    public void ClearTarget(Enemy dead_target)
    {
        if (dead_target == enemyToAttack)
        {
            Debug.LogError("target cleared!");
            enemyToAttack = null;
        }
    }
    /// <summary>
    /// Cleared by jumpOnCars in Start or by a teleport with disable_move_after_teleport; nothing in
    /// this class sets it back, so MoveTo stays inert afterward.
    /// </summary>
    bool allowed_to_move = true;
    /// <summary>
    /// Steers by setting Rigidbody2D velocity, not position, and does nothing while movement is
    /// off, during moveLogic's pause after an attack, after death or while hitting. Horizontal
    /// speed is plus or minus speed (speedOverride when positive) with a 0.4-unit dead zone: at dx
    /// 0.3 the enemy stops, at dx 2 it moves at full speed.
    /// </summary>
    protected void MoveTo(Vector2 pos, float speedOverride = -1, bool use_y = false)
    {
        if (!allowed_to_move)
        {
            return;
        }
        // With cantMoveAfterAttack, the lastAttackTime stamped in Hit holds the enemy for
        // delayAfteAttack seconds, 2 by default.
        if (moveLogic.cantMoveAfterAttack && (Time.time < moveLogic.lastAttackTime + moveLogic.delayAfteAttack))
        {
            return;
        }
        if (died)
        {
            return;
        }
		float speed = this.speed;
        if (speedOverride > 0f)
        {
            speed = speedOverride;
        }
		if (hitting)
		{
			return;
		}
        Vector2 vel = rigidbody2D.velocity;

        if (Mathf.Abs(pos.x - transform.position.x) > 0.4f)
        {
            if (pos.x > transform.position.x)
            {
                vel.x = speed;
            }
            else
            {
                vel.x = -speed;
            }

            // A lion keeps the velocity only toward its facing side; a target behind leaves it
            // standing.
            if (lionMode.on)
            {
                if (facingRight && pos.x > transform.position.x ||
                    !facingRight && pos.x < transform.position.x)
                {
                    // do nothing
                }
                else
                {
                    vel.x = 0f;
                }
            }

            if(!lionMode.on && !cantChangeFacing)
            { 
                // Facing follows velocity only in the Moving state or during a charge run;
                // otherwise the facing chosen in Fight stands.
                if (state == State.Moving ||
                    (charge_run.on && charge_run.is_running))
                {
                    if (vel.x < 0)
                    {
                        facingRight = false;
                    }
                    else
                    {
                        facingRight = true;
                    }

                }
            }
        }
        else
        {
            vel.x = 0;
        }

        // Vertical steering uses only the sign, at full speed, with no dead zone.
        if (use_y)
        {
            vel.y = Mathf.Sign(pos.y - transform.position.y) * speed;
        }



        // The obstacle probe starts one unit along transform.right and one down, and looks 3.5
        // units ahead on jumpMask; a solid hit calls Jump, while trigger colliders are ignored.
        RaycastHit2D obstacle = Physics2D.Raycast((Vector2)transform.position + (Vector2)transform.right - Vector2.up, (Vector2)transform.right * transform.localScale.x,  3.5f, jumpMask);

        if (rotationWhileMoving.on)
        {
            transform.Rotate(new Vector3(0, 0, rotationWhileMoving.rollSpeed * Time.deltaTime));
        }


        if (obstacle && jumped)
        {
            if (obstacle)
            {
                vel.x = -this.speed;
            }
            rigidbody2D.velocity = vel;
        }
        rigidbody2D.velocity = vel;
        if (obstacle && !obstacle.collider.isTrigger)
        {

            Jump();
        }
    }

    protected void Flip()
    {
        if (cantChangeFacing)
        {
            return;
        }

        facingRight = !facingRight;
    }

    /// <summary>
    /// Jumps only when a 0.2-unit ray from just below the feet (1.6*localScale.y down) finds ground
    /// and no jump came in the last second. The impulse is jumpForce*mass, so the speed gained is
    /// jumpForce whatever the mass: 15 units/s by default.
    /// </summary>
    protected void Jump()
    {
        RaycastHit2D ground = Physics2D.Raycast((Vector2)transform.position - Vector2.up * transform.localScale.y * 1.6f, -Vector2.up, 0.2f);
        if (ground && !jumped)
        {
            rigidbody2D.AddForce(Vector2.up * jumpForce * rigidbody2D.mass, ForceMode2D.Impulse);
            jumped = true;
            Invoke("UnJump", 1f);
        }
    }
    void UnJump()
    {
        jumped = false;
    }

    /// <summary>
    /// The Stunned state keeps StateManaging from calling Fight and changes how Attacked treats
    /// hits; after time seconds the coroutine sets Fighting. A second call starts another
    /// coroutine, and whichever finishes first sets Fighting.
    /// </summary>
    public void Stun(float time)
    {
        stunTime = time;
        StartCoroutine("stunned");
    }

    IEnumerator stunned()
    {
        state = State.Stunned;
        animator.SetInteger("state", 3);
        yield return new WaitForSeconds(stunTime);
        state = State.Fighting;
    }

    IEnumerator Wait()
    {
        state = State.Stunned;
        yield return new WaitForSeconds(1f);
    }  
    
    /// <summary>
    /// The red tint lasts ten waits of one frame's deltaTime each, roughly ten frames, then goes
    /// back to normalColor. TakeDamage restarts it by name, so rapid hits lengthen the flash
    /// instead of stacking.
    /// </summary>
    IEnumerator hurtEffect()
    {
        if (useDemonAttack)
        {
            SpawnBlockEffect();
        }
        else
        {
            SpawnHitEffect();
        }
            

        if (!died)
        {
            Enemy_AnimHelper helper = transform.GetChild(0).GetComponent<Enemy_AnimHelper>();
            if (helper)
            {
                helper.SetColor(Color.red, 1f);
                float i = 0;
                while (i < 1f)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    i += 0.1f;
                }
                helper.SetColor(normalColor, 0f);
            }
            else
            {
                Debug.Log("No Helper Found - " + name);
            }
        }
    }
    public float dieFadeTime = 10f;
    public float destroyTime = 2f;
    /// <summary>
    /// With stun set the enemy does not die: it goes Stunned and stops, died stays false, and
    /// TakeDamage can call Die again on later hits. Either way it leaves
    /// Game.instance.enemies_list, so team and lion searches stop considering it.
    /// </summary>
    public virtual void Die()
    {
        
        if (!stun)
        {
            if (deathEffect)
            {
                GameObject go = Instantiate(deathEffect, transform.position, Quaternion.identity) as GameObject;
                if (facingRight)
                {
                    go.transform.Rotate(new Vector3(0f, 180f, 0f));
                }
            }
			ScoreManager.AddScore(scoreValue);
            animator.ForceStateNormalizedTime(1f);
            SpawnDrops();
            
            if(onDieSound.Length > 0)
            {
                PlaySoundInstance(onDieSound);
            }

            if (sendDeathEventToRoot)
            {
                transform.root.SendMessage("FallApart", SendMessageOptions.DontRequireReceiver);
            }


            // died is set before destruction is scheduled; TakeDamage, MeleeAttack and MoveTo
            // check it, and LateUpdate uses it to apply the death push and disable the component.
            died = true;

            if (instant_death)
            {
                Destroy(gameObject, 0f);
            }
            else
            {


                animator.SetInteger("state",5);
                Destroy(gameObject, destroyTime);
            }

            if (fade_on_death)
            {
                StartCoroutine("FadeSpriteOnDeath");
            }
            
        }
        else
        {
            state = Enemy.State.Stunned;
            rigidbody2D.velocity = Vector2.zero;
        }

        if (Game.instance)
        {
            Game.instance.enemies_list.Remove(this);
        }
        

    }

    /// <summary>
    /// Alpha falls linearly as 1 - t/dieFadeTime, so with 10 s it is 0.5 after 5 s.
    /// </summary>
    IEnumerator FadeSpriteOnDeath()
    {
        ColorChanger ch = GetComponent<ColorChanger>();
        if (ch)
        {
            ch.enabled = false;
        }

        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        Color col = renderer.color;
        col.a = 1f;
        renderer.color = col;

        float t = 0f;

        while (t < dieFadeTime)
        {
            col.a = 1f - t / dieFadeTime;
            renderer.color = col;
            yield return null;
            t += Time.deltaTime;
        }

        col.a = 0f;
        renderer.color = col;
    }

    void Kill()
    {
        kill = true;
    }

    /// <summary>
    /// Returns to a neutral state: clears blocking, hurt and attack flags together and allows
    /// blocking again, so MoveTo and Fight can act on the next frame.
    /// </summary>
    public void SetIdle()
    {
        block = false;
        bCanBlock = true;
        takingDamage = false;
        hitting = false;
        if (animator)
        {
            animator.SetInteger("state", 0);
        }
    }
    /// <summary>
    /// Stops, cancels any attack and the kill flag, and holds block for one second; while block is
    /// true StateManaging skips Fight and a touching hero is pushed away in OnCollisionEnter2D.
    /// </summary>
    private void Block()
    {
        Vector3 v = rigidbody2D.velocity;
        v.x = 0f;
        rigidbody2D.velocity = v;
        hitting = false;
        SpawnBlockEffect();
        kill = false;
        if(animator)
            animator.SetInteger("state", 3);
        block = true;
        Invoke("StopBlock", 1f);

    }

    private void StopBlock()
    {
        block = false;
        if (animator)
        {
            animator.SetInteger("state", 0);
        }
    }
    /// <summary>
    /// Entry point for hero strikes with a block roll. While stunned there is no roll: specialRules
    /// 0 takes the damage, 1 with an object named Boss hands the height difference and distance to
    /// Enemy_Throw and throws, and other cases ignore the hit.
    /// </summary>
    public void Attacked(int damage, bool canBlock)
    {
        if (state != State.Stunned)
        {
            float rand = Random.Range(0f, 1f);
            if (rand < (blockChance / 100f) && bCanBlock && canBlock)
            {
                Block();
            }
            else
            {
                TakeDamage(damage, hero.gameObject);
            }
        }
        else
        {
            if (specialRules == 0)
            {
                TakeDamage(damage, hero.gameObject);
            }
            if (specialRules == 1 && GameObject.Find("Boss"))
            {
                GetComponent<Enemy_Throw>().heightDif = Mathf.Abs(transform.position.y - GameObject.Find("Boss").transform.position.y);
                GetComponent<Enemy_Throw>().targetDist = Vector2.Distance(transform.position, GameObject.Find("Boss").transform.position);
                GetComponent<Enemy_Throw>().Throw();
            }
            
        }
    }

    public void AttackedCritical(int damage)
    {
        TakeDamageCritical(damage, hero.gameObject);
    }

    /// <summary>
    /// Only acts when the hero is airborne on the skate within killRadius: the hero is pushed about
    /// one frame later, and this enemy either blocks or takes 1 damage.
    /// </summary>
    void DoTrick()
    {
        if (Vector3.Distance(hero.transform.position, transform.position) < killRadius && !hero.grounded && hero.onSkate)
        {
            float rand = Random.Range(0f, 1f);
            Invoke("PushPlayer", Time.deltaTime);
            if (rand < (blockChance / 100f) && bCanBlock)
            {
                Block();
            }
            else
            {
                TakeDamage(1, hero.gameObject);
            }
        }
    }

    /// <summary>
    /// The impulse of 10 points from the hero toward this enemy.
    /// </summary>
    void PushPlayer()
    {
        Vector2 heroPos = transform.position - hero.transform.position;
        hero.rigidbody2D.AddForce(heroPos.normalized * 10f, ForceMode2D.Impulse); 
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.GetComponent<Hero>())
        {
            if (kill)
            {
                Die();
            }
            if (block)
            {
                Vector2 heroPos = hero.transform.position - transform.position;
                hero.rigidbody2D.AddForce(heroPos.normalized * 10f, ForceMode2D.Impulse); 
            }
        }
    }

    public void AddBuff(Buff b)
    {
        buffs.Add(b);
    }

    /// <summary>
    /// Removes one matching entry, then rebuilds the list without entries that compare equal to
    /// null, so stale slots go too; the list object is replaced, so anyone holding the old list
    /// keeps its old contents.
    /// </summary>
    public void RemoveBuff(Buff b)
    {
        buffs.Remove(b);
        List<Buff> newBuffs = new List<Buff>();
        for(int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] != null)
            {
                newBuffs.Add(buffs[i]);
            }
        }
            buffs = newBuffs;
    }

    /// <summary>
    /// Magenta is hitDist, yellow the inner swing radius (hitDist minus meleeMoveDistanceOffset),
    /// red killRadius, green spotRadius, and blue shootDistance when shooting is on.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, hitDist);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, hitDist - meleeMoveDistanceOffset);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, killRadius);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, spotRadius);
        if (shoot_attack.on)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, shoot_attack.shootDistance);
        }
    }
}
