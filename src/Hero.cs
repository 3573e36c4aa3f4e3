/*
 * Drives the player character. Update reads keyboard input, refreshes the grounded check and runs
 * the demon hold, the wall-jump freeze, attack timers and animation selection. FixedUpdate turns
 * the horizontal input into velocity, with one path for skate movement and one for walking on
 * legs, and stops sliding during attacks or transitions. LateUpdate carries the hero along with
 * moving ground. The Animator integer "state" and the animBehaviour flag are shared by most
 * methods: while animBehaviour is set, SetAnimations leaves the state alone, and public methods
 * such as StopLanding, StopWallJump, Hit1–Hit4 or ResetHitting must be called from outside to
 * release it. When transferInputTo is set, input is forwarded to that object with SendMessage and
 * the hero's own actions are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : MonoBehaviour
{
	public LayerMask groundedMask;
	public bool facingRight = true;
	public float speed = 10f;
	public float jumpforce = 10f;
	public float jump2force = 10f;
	public float jumpWallforce = 10f;
	private Vector2 position;
	public bool test;
	public float charLenght;
	public float slopeSpeed;
	public Vector2 slopeDir;
	public Vector2 finalMovementVector;
	public Vector2 moveVector;
	public Vector2 slopeVector;
	public Vector2 inertion;
	public float slopeScale;
	public float acceleration;
	public float maxSpeed;
	public RaycastHit2D hit1;
	public RaycastHit2D hit2;
	public float drag;
	public Ramp ramp;
	public Rails rail;
	public bool accelerate;
	public float inputH;
	public float inputV;
	public int health;
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened Hero.
	/// </summary>
	public static Hero instance;
	public GameObject interactionObject;
	public int maxVerticalJumps;
	public GameObject verticalJumpEffect;
	/// <summary>
	/// Raised by StopWallJump, reset to 0 in Landed, and compared with maxVerticalJumps in Jump to
	/// cap wall jumps per airtime.
	/// </summary>
	private int currentVerticalJump;
	public bool blockMovement;
	public GameObject spTrickPrefab_df;
	public GameObject spTrickPrefab_dk;
	public GameObject spTrickPrefab_beam;
	public bool grounded;
	public GameObject sparksPrefab;
	private bool animAccelerate;
	private bool animJump;
	private bool animGrounded;
	private bool animLanded;
	private bool animDamage;
	private bool animSliding;
	private bool animJumpWOSkate;
	public bool onSkate;
	public int currentAttackType;
	public int totalAttacks;
	public GameObject hitEffect;
	/// <summary>
	/// DoAttack sets this to 1 + hitRate and Update counts it down; once it goes below zero the
	/// combo index returns to 0 and an ongoing hit is reset.
	/// </summary>
	private float attackTimer;
	public bool cutScene;
	public List<Buff> buffs = new List<Buff>();
	/// <summary>
	/// Zero means no limit; any other value clamps both velocity axes in SkateMovement.
	/// </summary>
	public float speedlimit;
	public AudioClip[] sounds;
	public GameObject ground;
	public Vector3 groundVelocity;
	/// <summary>
	/// Ground position from the previous frame; LateUpdate subtracts it from the current position
	/// to get groundVelocity as a per-frame offset.
	/// </summary>
	private Vector3 groundLastPos;
	public float speedMod;
	public GameObject FrozenDeBuff;
	public bool bRail;
	public float jumpForceLegs;
	private bool wallJumping;
	private bool startWallJump;
	private float wallJumpDir;
	public bool animBehaviour;
	public Animator anim;
	public bool died;
	private float standTimer;
	/// <summary>
	/// Extra per-frame motion given by AddMove; LateUpdate uses it and then clears it, so a caller
	/// must supply it every frame.
	/// </summary>
	private Vector3 addMove;
	private bool canDoubleJump;
	public GameObject landingEffect;
	public GameObject landingEffectLegs;
	public GameObject doubleJumpEffect;
	public AudioClip[] killEnemySounds;
	private float sayTimer;
	public bool useKeys;
	public int maxHealth;
	public float legsSpeed;
	/// <summary>
	/// Cooldown between melee attacks: ResetHitting sets it to hitRate, Update counts it down, and
	/// OnHitInput only attacks once it is at or below zero.
	/// </summary>
	private float timerHit;
	public float hitRate;
	/// <summary>
	/// Set by ChangeState while airborne on the skate; the next DoAttack then plays a hit without
	/// the usual checks, and StopTransition keeps the animation while it is pending.
	/// </summary>
	private bool groundHit;
	public GameObject comboInst;
	public bool trick;
	public GameObject transferInputTo;
	public Vector2 strenght;
	public Vector2 strenghtSkate;
	public int[] maxHealthLevels;
	public Vector2[] strenghtLevels;
	public Vector2[] fireKickLevels;
	public int[] criticalChanceLevels;
	public float critChance;
	public GameObject critEffect;
	public GameObject breakPlateEffect;
	private bool breakingPlate;
	public GameObject transition1Effect;
	public GameObject transition2Effect;
	public bool hitting;
	private bool shooting;
	public bool limitVelocity;
	/// <summary>
	/// Multiplier on damage taken while blocking and facing the source; 0.3 turns 10 damage into 3.
	/// </summary>
	public float blockMod;
	public bool block;
	public bool changingState;
	public bool useGroundVelocity;
	public bool landing;
	public bool jumped;
	public float skateTrickRadius;
	public int hitEnergy;
	public GameObject demon;
	public float demonHoldTime;
	public float demonTime;
	public float demonTimer;
	public int demonCallCost;
	public bool hitPressed;
	public bool changeStatepressed;
	public GameObject demonInst;
	public bool canJump = true;
	public bool canChangeState = true;
	public bool god;
	/// <summary>
	/// Together with canDoubleJump this allows one double jump per airtime; Landed restores both.
	/// </summary>
	private bool doubleJumped;
	public AudioClip groundSound;
	public ShootParams shootParams;
	public AudioClip[] hurtSounds;
	/// <summary>
	/// Raised for 0.5 seconds by EPush; Jump reads it to set the vertical velocity directly.
	/// </summary>
	private bool pushed;
	private float pushedTimer;
	/// <summary>
	/// Wall last jumped from; Jump refuses to use the same object twice in a row, and Landed clears
	/// it.
	/// </summary>
	private GameObject lastWallJumpGO;
	private Collider2D[] groundColliders;
	public float animSpeedMod = 1f;
	private Collider2D groundCollider;
	public bool canUseDemon = true;
	private CircleCollider2D circle_collider;
	/// <summary>
	/// Runs once per instance: the animation speed multiplier is applied a single time, and
	/// circle_collider must be cached here because Grounded reads it every frame.
	/// </summary>
	private void Awake()
	{
		Hero.instance = this;
		anim.speed *= animSpeedMod;
		this.circle_collider = base.GetComponent<CircleCollider2D>();
		this.useKeys = false;
	}
	private void Start()
	{
		// UpdateStats must run before health is filled so that maxHealth reflects the current
		// level.
		Game.instance.progressData.stats.gameStarted = true;
		this.UpdateStats();
		this.health = this.maxHealth;
	}
	/// <summary>
	/// On the first enable this runs before Start, so health is first set from the serialized
	/// maxHealth and then set again by Start after UpdateStats.
	/// </summary>
	private void OnEnable()
	{
		this.health = this.maxHealth;
	}
	/// <summary>
	/// Picks strength, max health and crit chance from the per-level tables using stat slots 1, 0
	/// and 2; each level must be a valid index into its array. A table value of 15 gives a
	/// critChance of 0.15.
	/// </summary>
	public void UpdateStats()
	{
		this.strenght = this.strenghtLevels[HeroStats.instance.stats[1].level];
		this.maxHealth = this.maxHealthLevels[HeroStats.instance.stats[0].level];
		this.critChance = (float)this.criticalChanceLevels[HeroStats.instance.stats[2].level] / 100f;
	}
	/// <summary>
	/// Carries the hero with moving ground: while grounded, groundVelocity is how far the ground
	/// moved since last frame plus any addMove scaled by deltaTime, and it is applied as a direct
	/// translation. For example, a platform that moved 0.05 units right moves the hero 0.05 units
	/// right.
	/// </summary>
	private void LateUpdate()
	{
		if (Time.timeScale == 0f)
		{
			base.audio.Stop();
		}
		this.sayTimer -= Time.deltaTime;
		this.anim.SetBool("onSkate", this.onSkate);
		if (this.grounded)
		{
			if (this.ground && !base.rigidbody2D.isKinematic)
			{
				this.groundVelocity = this.ground.transform.position - this.groundLastPos;
			}
			if (this.groundVelocity.magnitude < 150f)
			{
				this.groundVelocity += this.addMove * Time.deltaTime;
			}
			if (this.useGroundVelocity)
			{
				base.transform.Translate(this.groundVelocity, Space.World);
			}
		}
		// The previous position is stored only after the offset has been used, so the next frame
		// measures a single frame of movement.
		if (this.ground)
		{
			this.groundLastPos = this.ground.transform.position;
		}
		this.addMove = Vector3.zero;
		// Debugging only runs while the hero itself is being controlled.
		if (this.transferInputTo != null)
		{
			this.transferInputTo.SendMessage("InputMove", new Vector3(this.inputH, this.inputV, 0f), SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.Debugging();
		}
	}
	private void RestoreMovement()
	{
		this.blockMovement = false;
	}
	public void AddPilaAmmo(int count)
	{
		this.shootParams.ammo += count;
	}
	public void ResetShooting()
	{
		this.shooting = false;
	}
	public void ResetHitting()
	{
		UnityEngine.Debug.Log("Reset");
		this.hitting = false;
		this.animBehaviour = false;
		this.anim.SetInteger("state", 0);
		this.timerHit = this.hitRate;
	}
	/// <summary>
	/// Works only on legs and when not hitting, needs at least one round of ammo, and allows one
	/// shot until ResetShooting clears the shooting flag; the projectile's facing follows the sign
	/// of localScale.x.
	/// </summary>
	private void Shoot()
	{
		if (this.hitting || this.onSkate)
		{
			return;
		}
		if (this.shootParams.ammo <= 0 || this.shooting)
		{
			return;
		}
		this.animBehaviour = true;
		this.currentAttackType = 0;
		this.anim.SetInteger("curHit", this.currentAttackType);
		this.anim.SetInteger("state", 9);
		UnityEngine.Object.Instantiate(this.shootParams.pilaPrefab, base.transform.position, Quaternion.LookRotation(Vector3.forward * base.transform.localScale.x));
		this.shooting = true;
		this.shootParams.ammo--;
	}
	public void HitUp()
	{
		this.hitPressed = false;
	}
	public void ChangeStateUp()
	{
		this.changeStatepressed = false;
	}
	/// <summary>
	/// Order matters here: death stops everything, the grounded flag is refreshed before any other
	/// check reads it, and the wall-jump freeze and cutscene returns keep the later input handling
	/// from running.
	/// </summary>
	private void Update()
	{
		if (this.died)
		{
			return;
		}
		if (this.pushed)
		{
			this.pushedTimer -= Time.deltaTime;
			if (this.pushedTimer < 0f)
			{
				this.pushed = false;
			}
		}
		this.grounded = this.Grounded();
		if (base.audio.isPlaying && this.blockMovement)
		{
			base.audio.Stop();
		}
		// Holding hit and change-state together for demonHoldTime seconds summons the demon, and
		// only while no demon instance exists; releasing either key resets the count.
		if (this.hitPressed && this.changeStatepressed)
		{
			this.demonTimer += Time.deltaTime;
			if (this.demonTimer >= this.demonHoldTime && !this.demonInst)
			{
				Hero.instance.CallDemon();
			}
		}
		else
		{
			this.demonTimer = 0f;
		}
		// Braking drag of 10 applies on the ground when not boosting, off rails and not mid-jump,
		// if input opposes the current velocity or lies within ±0.1. For example, inputH 0.05
		// brakes, while inputH 1 against a velocity of −3 also brakes.
		if (this.grounded && !this.accelerate && this.rail == null && !this.jumped && ((this.inputH > 0f && base.rigidbody2D.velocity.x < 0f) || (this.inputH < 0f && base.rigidbody2D.velocity.x > 0f) || (this.inputH < 0.1f && this.inputH > -0.1f)))
		{
			base.rigidbody2D.drag = 10f;
		}
		else
		{
			base.rigidbody2D.drag = 0f;
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			this.blockMovement = false;
		}
		this.timerHit -= Time.deltaTime;
		// During the wall-jump wind-up the hero is held in place in states 4 and 8, and all later
		// input is ignored until StopWallJump clears startWallJump.
		if (this.startWallJump)
		{
			if (this.anim.GetInteger("state") == 4 || this.anim.GetInteger("state") == 8)
			{
				base.rigidbody2D.velocity = Vector2.zero;
			}
			return;
		}
		if (this.cutScene)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			this.OnChangeStateInput();
		}
		this.position = new Vector2(base.transform.position.x, base.transform.position.y);
		this.accelerate = Input.GetKey(KeyCode.LeftShift);
		// Counts the idle time while horizontal speed is under 0.2; SetAnimations switches to the
		// skate idle state 11 after more than one second.
		if (Mathf.Abs(this.finalMovementVector.x) < 0.2f)
		{
			this.standTimer += Time.deltaTime;
		}
		else
		{
			this.standTimer = 0f;
		}
		if (this.wallJumping && Input.GetButtonDown("Jump"))
		{
			this.Jump();
		}
		// Riding a rail forces state 6; after leaving the rail, a lingering state 6 is turned back
		// into 0.
		if (this.rail)
		{
			this.animBehaviour = true;
			this.anim.SetInteger("state", 6);
		}
		else if (this.anim.GetInteger("state") == 6)
		{
			this.anim.SetInteger("state", 0);
			this.animBehaviour = false;
		}
		this.CheckClosestEnemy();
		this.SetAnimations();
		this.attackTimer -= Time.deltaTime;
		if (this.attackTimer < 0f)
		{
			this.currentAttackType = 0;
			if (this.hitting)
			{
				this.ResetHitting();
			}
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			this.OnHitInput();
		}
		if (Input.GetKeyUp(KeyCode.E))
		{
			this.HitUp();
		}
		if (Input.GetKeyUp(KeyCode.Q))
		{
			this.ChangeStateUp();
		}
		this.TestIn();
		// useKeys is cleared in Awake, so unless it is set again, inputH comes from whoever writes
		// the public field.
		if (this.useKeys)
		{
			this.inputH = Input.GetAxis("Horizontal");
		}
		if (Input.GetButtonDown("Jump"))
		{
			this.JumpIn();
		}
	}
	/// <summary>
	/// finalMovementVector is seeded from the current velocity so the movement routines only change
	/// what they need. Movement is skipped while blocked, hitting, wall jumping, changing state or
	/// landing.
	/// </summary>
	private void FixedUpdate()
	{
		this.finalMovementVector = base.rigidbody2D.velocity;
		if (!this.transferInputTo)
		{
			if (!this.blockMovement && !this.hitting && !this.wallJumping && !this.changingState && !this.landing)
			{
				this.Move(this.inputH);
				if (this.onSkate)
				{
					this.SkateMovement();
				}
				else
				{
					this.NotSkateMovement();
				}
			}
			// When moving slower than 10 units per second during an attack, a shot, a block or a
			// transition, the horizontal velocity is zeroed to stop sliding, and the vertical
			// velocity is kept.
			if (base.rigidbody2D.velocity.magnitude < 10f && (this.hitting || this.shooting || this.block || this.changingState))
			{
				this.finalMovementVector = base.rigidbody2D.velocity;
				this.finalMovementVector.x = 0f;
				base.rigidbody2D.velocity = this.finalMovementVector;
				return;
			}
		}
	}
	/// <summary>
	/// Clears landing and hitting when the animator has already left states 5 or 9 without the
	/// matching callback, so the hero does not stay locked.
	/// </summary>
	private void Debugging()
	{
		if (this.landing && this.anim.GetInteger("state") != 5)
		{
			this.StopLanding();
		}
		if (this.hitting && this.anim.GetInteger("state") != 9)
		{
			this.animBehaviour = false;
			this.hitting = false;
		}
	}
	/// <summary>
	/// The W, A, S and D presses are recorded as combo directions in BattleSystem, and the left
	/// mouse button shoots; nothing happens while movement is blocked.
	/// </summary>
	private void TestIn()
	{
		if (this.transferInputTo)
		{
			return;
		}
		if (!this.blockMovement)
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.Shoot();
			}
			if (Input.GetKeyDown(KeyCode.S))
			{
				BattleSystem.instance.AddAction(BattleSystem.Action.Down);
			}
			if (Input.GetKeyDown(KeyCode.W))
			{
				BattleSystem.instance.AddAction(BattleSystem.Action.Up);
			}
			if (Input.GetKeyDown(KeyCode.A))
			{
				BattleSystem.instance.AddAction(BattleSystem.Action.Left);
			}
			if (Input.GetKeyDown(KeyCode.D))
			{
				BattleSystem.instance.AddAction(BattleSystem.Action.Right);
			}
		}
	}
	public void JumpIn()
	{
		if (this.transferInputTo != null)
		{
			UnityEngine.Debug.Log("Test Input");
			this.transferInputTo.transform.SendMessage("JumpIn", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.Jump();
		}
	}
	/// <summary>
	/// hitPressed is set before forwarding so the demon hold still counts. DoTrick runs on every
	/// press, while DoAttack waits for the timerHit cooldown.
	/// </summary>
	public void OnHitInput()
	{
		this.hitPressed = true;
		if (this.transferInputTo != null)
		{
			this.transferInputTo.transform.SendMessage("OnHitInput", SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (this.block)
		{
			return;
		}
		if (!this.blockMovement)
		{
			BattleSystem.instance.AddAction(BattleSystem.Action.Hit);
		}
		this.DoTrick();
		if (this.timerHit <= 0f)
		{
			this.DoAttack();
		}
	}
	public void OnChangeStateInputHUD()
	{
		this.changeStatepressed = true;
	}
	/// <summary>
	/// changeStatepressed is set before the canChangeState check so the demon hold still works
	/// while changing state is disabled.
	/// </summary>
	public void OnChangeStateInput()
	{
		this.changeStatepressed = true;
		if (!this.canChangeState)
		{
			return;
		}
		if (this.transferInputTo != null)
		{
			this.transferInputTo.transform.SendMessage("OnChangeStateInput", SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (!this.blockMovement)
		{
			BattleSystem.instance.AddAction(BattleSystem.Action.ChangeStance);
			if (!this.animBehaviour)
			{
				this.ChangeState();
			}
		}
	}
	/// <summary>
	/// A grounded transition off rails stops the hero, plays state 10 and sets changingState, which
	/// blocks movement until StopTransition. OnSkate and OnLegs set the new mode and call
	/// StopTransition.
	/// </summary>
	public void ChangeState()
	{
		if (this.animBehaviour)
		{
			return;
		}
		if (this.interactionObject)
		{
			this.interactionObject.SendMessage("ChangeState", SendMessageOptions.DontRequireReceiver);
		}
		if (this.grounded && !this.blockMovement && !this.bRail)
		{
			base.rigidbody2D.velocity = Vector2.zero;
			base.audio.Stop();
			this.bRail = false;
			this.StartTransition();
			base.transform.rotation = Quaternion.identity;
			this.PlaySoundInstance(10);
		}
		// Pressing change-state in the air on the skate arms groundHit, which DoAttack consumes.
		if (this.onSkate && !this.grounded)
		{
			this.groundHit = true;
		}
	}
	public void OnSkate()
	{
		this.onSkate = true;
		this.StopTransition();
	}
	public void OnLegs()
	{
		this.onSkate = false;
		this.StopTransition();
	}
	/// <summary>
	/// Walking: a 2-unit ray in the input direction stops velocity changes when a solid,
	/// non-trigger wall is ahead. Footstep sound 11 plays while moving on the ground and the game
	/// is not paused.
	/// </summary>
	private void NotSkateMovement()
	{
		if ((this.grounded && this.inputH > 0f) || (this.grounded && this.inputH < 0f))
		{
			this.animAccelerate = true;
		}
		else
		{
			this.animAccelerate = false;
		}
		RaycastHit2D raycastHit2D = Physics2D.Raycast(this.position, Vector2.right * this.inputH, 2f, this.groundedMask);
		if (this.grounded && Mathf.Abs(this.inputH) > 0f && Time.timeScale != 0f)
		{
			if (!base.audio.isPlaying)
			{
				this.PlaySound(11);
				base.audio.volume = 1f;
			}
		}
		else
		{
			base.audio.Stop();
		}
		this.finalMovementVector = base.rigidbody2D.velocity;
		if (raycastHit2D.collider != null && !raycastHit2D.collider.isTrigger)
		{
			return;
		}
		// Below the speed cap, the formula moves x toward inputH·legsSpeed·speedMod. With inputH
		// 1, legsSpeed 8, speedMod 1 and x 3, the result is 3 + 8 − 3 = 8. With inputH 0.5 and x
		// 2, it is 2 + 4 − 1 = 5.
		if (Mathf.Abs(this.finalMovementVector.x) < Mathf.Abs(this.legsSpeed * this.speedMod))
		{
			this.finalMovementVector.x += this.inputH * this.legsSpeed * this.speedMod - Mathf.Abs(this.inputH) * this.finalMovementVector.x;
		}
		if (this.limitVelocity)
		{
			// This clamp uses legsSpeed without speedMod.
			this.finalMovementVector.x = Mathf.Clamp(this.finalMovementVector.x, -this.legsSpeed, this.legsSpeed);
		}
		base.rigidbody2D.velocity = this.finalMovementVector;
	}
	public void AddMove(Vector3 move)
	{
		this.addMove = move;
	}
	/// <summary>
	/// Skating: the body's right axis is eased toward slopeDir (y clamped to ±0.8), then input
	/// acceleration is added under a speed cap, then the velocity is written and the rolling sound
	/// is handled.
	/// </summary>
	private void SkateMovement()
	{
		if (this.wallJumping)
		{
			return;
		}
		if ((this.grounded && this.inputH == 1f) || (this.grounded && this.inputH == -1f))
		{
			this.animAccelerate = true;
		}
		else
		{
			this.animAccelerate = false;
		}
		RaycastHit2D raycastHit2D = Physics2D.Raycast(this.position, Vector2.right * this.inputH, 2f, this.groundedMask);
		Vector3 to = base.transform.right;
		this.slopeDir.y = Mathf.Clamp(this.slopeDir.y, -0.8f, 0.8f);
		// Within 80° of the slope, the hero eases onto it at rate 15 (or 50 on flat ground).
		// Otherwise it eases back to level at rate 30 and, while boosting, is pushed down in local
		// space in proportion to x over 3·maxSpeed·speedMod.
		if (Vector3.Angle(base.transform.right, this.slopeDir) < 80f)
		{
			if (this.slopeDir != Vector2.right)
			{
				to = Vector3.Lerp(to, this.slopeDir, Time.deltaTime * 15f);
			}
			else
			{
				to = Vector3.Lerp(to, this.slopeDir, Time.deltaTime * 50f);
			}
		}
		else if (this.slopeDir != Vector2.right)
		{
			to = Vector3.Lerp(to, Vector3.right, Time.deltaTime * 30f);
			if (this.accelerate)
			{
				base.rigidbody2D.AddRelativeForce(-Vector2.up * (100f * (this.finalMovementVector.x / (this.maxSpeed * 3f * this.speedMod))));
			}
		}
		else
		{
			to = Vector3.Lerp(to, Vector3.right, Time.deltaTime * 50f);
		}
		base.transform.right = to;
		if (this.grounded)
		{
			if (!this.accelerate)
			{
				Vector3 accelerated = this.finalMovementVector + new Vector2(this.acceleration * this.inputH, 0f) * Time.deltaTime;
				// An acceleration is kept only if it stays under maxSpeed·speedMod or lowers the
				// speed, so input can always brake. With a cap of 10, x 9.9 and a step of 0.4,
				// 10.3 is rejected while 9.5 is kept.
				if (Mathf.Abs(accelerated.x) < this.maxSpeed * this.speedMod || Mathf.Abs(accelerated.x) < Mathf.Abs(this.finalMovementVector.x))
				{
					this.finalMovementVector = accelerated;
				}
			}
		}
		else
		{
			// In the air, acceleration is skipped when a solid wall lies within 2 units in the
			// input direction.
			bool wallAhead = false;
			if (raycastHit2D.collider != null && !raycastHit2D.collider.isTrigger)
			{
				wallAhead = true;
			}
			if (!wallAhead)
			{
				Vector3 accelerated = this.finalMovementVector + new Vector2(this.acceleration * this.inputH, 0f) * Time.deltaTime;
				if (Mathf.Abs(accelerated.x) < this.maxSpeed * this.speedMod || Mathf.Abs(accelerated.x) < Mathf.Abs(this.finalMovementVector.x))
				{
					this.finalMovementVector = accelerated;
				}
			}
		}
		if (!this.blockMovement)
		{
			if (this.speedlimit != 0f)
			{
				this.finalMovementVector.x = Mathf.Clamp(this.finalMovementVector.x, -this.speedlimit, this.speedlimit);
				this.finalMovementVector.y = Mathf.Clamp(this.finalMovementVector.y, -this.speedlimit, this.speedlimit);
			}
			base.rigidbody2D.velocity = this.finalMovementVector;
		}
		if (this.grounded)
		{
			if (!this.rail)
			{
				if (this.groundSound)
				{
					base.audio.clip = this.groundSound;
				}
			}
			else if (this.rail.moveSound)
			{
				base.audio.clip = this.rail.moveSound;
			}
			// Volume grows with horizontal speed: 4 units per second gives 0.5.
			if (base.audio && this.onSkate && this.grounded && base.audio)
			{
				base.audio.volume = Mathf.Abs(base.rigidbody2D.velocity.x) / 8f;
			}
			if (!base.audio.isPlaying)
			{
				base.audio.Play();
			}
		}
		else
		{
			base.audio.Stop();
		}
	}
	public void Push(Vector3 dir)
	{
		base.StartCoroutine(this.EPush(dir));
	}
	/// <summary>
	/// The impulse waits until the end of the frame and is skipped if the hero has jumped; pushed
	/// stays set for 0.5 seconds, counted down in Update.
	/// </summary>
	private IEnumerator EPush(Vector3 dir)
	{
		this.pushed = true;
		this.pushedTimer = 0.5f;
		yield return new WaitForEndOfFrame();
		if (!this.jumped)
		{
			base.rigidbody2D.AddForce(dir, ForceMode2D.Impulse);
		}
		yield break;
	}
	/// <summary>
	/// A normal attack needs the hero on legs, free of other animation and not shooting. The combo
	/// index starts at 1 when it is 0 or past totalAttacks, and CalculateHit advances it. A pending
	/// groundHit plays too, even if the first branch already ran.
	/// </summary>
	private void DoAttack()
	{
		if (!this.hitting && !this.animBehaviour && !this.onSkate && !this.groundHit && !this.shooting)
		{
			this.hitting = true;
			this.animBehaviour = true;
			base.rigidbody2D.velocity = Vector2.zero;
			this.anim.SetInteger("state", 9);
			if (this.currentAttackType > this.totalAttacks || this.currentAttackType == 0)
			{
				this.currentAttackType = 1;
			}
			this.anim.SetInteger("curHit", this.currentAttackType);
			this.attackTimer = 1f + this.hitRate;
		}
		if (this.groundHit)
		{
			this.groundHit = false;
			UnityEngine.Debug.Log("GroundHit");
			this.hitting = true;
			this.animBehaviour = true;
			this.anim.SetInteger("state", 9);
			this.anim.SetInteger("curHit", this.currentAttackType);
			this.attackTimer = 1f + this.hitRate;
		}
	}
	public void SetAnimation(int id)
	{
		this.anim.SetInteger("state", id);
	}
	public void DoComboAction()
	{
		this.comboInst.GetComponent<ComboObj>().Do();
	}
	public void DoCombo(BattleSystem.Combo comb)
	{
		this.comboInst = (UnityEngine.Object.Instantiate(comb.comboObj.gameObject, base.transform.position, base.transform.rotation) as GameObject);
	}
	public void ForceChangeAnim(int to)
	{
		this.animBehaviour = true;
		this.anim.ForceStateNormalizedTime(1f);
		this.anim.SetInteger("state", to);
	}
	/// <summary>
	/// Melee hit: one crit roll for the whole swing, then a 3-unit ray from 1.5 units ahead and 1
	/// unit below, pointing along the facing. Random.Range(1, 2) on ints always gives 1, so a hit
	/// deals 1 and a crit deals 2.
	/// </summary>
	private void CalculateHit()
	{
		if (this.shooting)
		{
			return;
		}
		bool critical = false;
		if (UnityEngine.Random.Range(0f, 1f) <= this.critChance)
		{
			critical = true;
		}
		RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)base.transform.position + Vector2.right * base.transform.localScale.x * 1.5f + Vector2.up * -1f, base.transform.right * base.transform.localScale.x, 3f);
		GameObject lastEnemy = null;
		for (int i = 0; i < hits.Length; i++)
		{
			RaycastHit2D raycastHit2D = hits[i];
			// lastEnemy only skips a repeat of the directly preceding enemy, so consecutive
			// colliders of one enemy count once.
			if (raycastHit2D.transform.GetComponent<Enemy>() && raycastHit2D.transform.gameObject != lastEnemy)
			{
				lastEnemy = raycastHit2D.transform.gameObject;
				BattleSystem.instance.AddRage(1);
				if (critical)
				{
					UnityEngine.Object.Instantiate(this.critEffect, raycastHit2D.point, Quaternion.LookRotation(base.transform.right * base.transform.localScale.x));
					raycastHit2D.transform.GetComponent<Enemy>().AttackedCritical(UnityEngine.Random.Range(1, 2) * 2);
				}
				else
				{
					raycastHit2D.transform.GetComponent<Enemy>().Attacked(UnityEngine.Random.Range(1, 2), true);
				}
			}
			raycastHit2D.transform.SendMessage("TakeDamageWorld", UnityEngine.Random.Range(1, 2), SendMessageOptions.DontRequireReceiver);
			this.PlaySoundInstance(9);
		}
		// Advances the combo, wrapping from 4 back to 1; hit sound 3 or 4 follows.
		this.currentAttackType++;
		if (this.currentAttackType > 4)
		{
			this.currentAttackType = 1;
		}
		this.PlaySoundInstance(UnityEngine.Random.Range(3, 5));
	}
	/// <summary>
	/// Area hit of the double jump: the ray starts 3.5 units behind and 2 units below and reaches
	/// skateTrickRadius + 3.5, so it covers from behind to the radius ahead. Damage falls off
	/// linearly with distance.
	/// </summary>
	private void DoubleJumpHit()
	{
		if (this.shooting)
		{
			return;
		}
		bool critical = false;
		if (UnityEngine.Random.Range(0f, 1f) <= this.critChance)
		{
			critical = true;
		}
		RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)base.transform.position + Vector2.right * base.transform.localScale.x * -3.5f + Vector2.up * -2f, Vector3.right * base.transform.localScale.x, this.skateTrickRadius + 3.5f);
		GameObject lastEnemy = null;
		for (int i = 0; i < hits.Length; i++)
		{
			RaycastHit2D raycastHit2D = hits[i];
			// For enemies the distance is horizontal, measured at the hero's height; other targets
			// use the hit point.
			float distance = Vector2.Distance(raycastHit2D.point, base.transform.position);
			if (raycastHit2D.transform.GetComponent<Enemy>())
			{
				Vector3 position = raycastHit2D.transform.position;
				position.y = base.transform.position.y;
				distance = Vector2.Distance(position, base.transform.position);
			}
			// Strength (4, 8) could roll 6. With a radius of 5 at distance 2, falloff is 0.6,
			// giving 3.6, which becomes 3 after the cast, or 7 on a crit. Past the radius the
			// damage is clamped to 0.
			float baseDamage = (int)UnityEngine.Random.Range(this.strenght.x, this.strenght.y);
			float falloff = 1f - distance / this.skateTrickRadius;
			float damage = baseDamage * falloff;
			if (critical)
			{
				damage *= 2f;
			}
			if (damage < 0f)
			{
				damage = 0f;
			}
			if (raycastHit2D.transform.GetComponent<Enemy>() && raycastHit2D.transform.gameObject != lastEnemy)
			{
				lastEnemy = raycastHit2D.transform.gameObject;
				BattleSystem.instance.AddRage(1);
				if (critical)
				{
					UnityEngine.Object.Instantiate(this.critEffect, raycastHit2D.point, Quaternion.LookRotation(base.transform.right * base.transform.localScale.x));
					raycastHit2D.transform.GetComponent<Enemy>().AttackedCritical((int)damage);
				}
				else
				{
					raycastHit2D.transform.GetComponent<Enemy>().Attacked((int)damage, true);
				}
			}
			raycastHit2D.transform.SendMessage("TakeDamageWorld", (int)damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Hit1()
	{
		this.CalculateHit();
	}
	public void Hit2()
	{
		this.CalculateHit();
	}
	public void Hit3()
	{
		this.CalculateHit();
	}
	public void Hit4()
	{
		// The kick needs ability 1 to be unlocked and the energy to be spent. Otherwise it falls
		// back to a normal hit.
		if (HeroStats.instance.abillities[1].level > 0 && HeroStats.instance.UseEnergy(this.hitEnergy))
		{
			UnityEngine.Debug.Log("Attack");
			// The ray is twice the length of a normal hit.
			RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)base.transform.position + Vector2.right * base.transform.localScale.x * 1.5f + Vector2.up * -1f, base.transform.right * base.transform.localScale.x, 6f);
			GameObject lastEnemy = null;
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit2D raycastHit2D = hits[i];
				UnityEngine.Debug.Log("Hit   -   " + raycastHit2D.transform.name);
				Enemy enemy = raycastHit2D.transform.GetComponent<Enemy>();
				if (enemy && raycastHit2D.transform.gameObject != lastEnemy)
				{
					lastEnemy = raycastHit2D.transform.gameObject;
					BattleSystem.instance.AddRage(1);
					// Damage comes from fireKickLevels at the ability level. Each enemy is stunned
					// for 1 second and knocked forward by 1400 and up by 700 as impulses.
					enemy.Attacked((int)UnityEngine.Random.Range(this.fireKickLevels[HeroStats.instance.abillities[1].level].x, this.fireKickLevels[HeroStats.instance.abillities[1].level].y), true);
					enemy.Stun(1f);
					if (this.FrozenDeBuff)
					{
						GameObject frozen = UnityEngine.Object.Instantiate(this.FrozenDeBuff, raycastHit2D.transform.position, Quaternion.identity) as GameObject;
						frozen.transform.parent = raycastHit2D.transform;
					}
					enemy.transform.rigidbody2D.AddForce(base.transform.right * base.transform.localScale.x * 1400f, ForceMode2D.Impulse);
					enemy.transform.rigidbody2D.AddForce(Vector2.up * 700f, ForceMode2D.Impulse);
				}
				// This is a separate roll from the enemy's damage above.
				raycastHit2D.transform.SendMessage("TakeDamageWorld", (int)UnityEngine.Random.Range(this.fireKickLevels[HeroStats.instance.abillities[1].level].x, this.fireKickLevels[HeroStats.instance.abillities[1].level].y), SendMessageOptions.DontRequireReceiver);
			}
			GameObject kickEffect = UnityEngine.Object.Instantiate(this.hitEffect, base.transform.position - Vector3.up * 1.5f + Vector3.right * base.transform.localScale.x, base.transform.rotation) as GameObject;
			// The effect is turned ±90° around Y to match the facing.
			if (base.transform.localScale.x > 0f)
			{
				kickEffect.transform.Rotate(Vector3.up * 90f);
			}
			else
			{
				kickEffect.transform.Rotate(Vector3.up * -90f);
			}
			// Setting the combo to 0 makes the next DoAttack start again from 1.
			this.currentAttackType = 0;
			this.animBehaviour = false;
			this.PlaySoundInstance(5);
		}
		else
		{
			this.CalculateHit();
		}
	}
	/// <summary>
	/// Freezes the hero, locks movement, primes every Plate within 5 units, and then runs the jump;
	/// breakingPlate stops it from starting twice. Movement stays locked until
	/// StopBreakPlatesTrick.
	/// </summary>
	private void StartBreakPlatesTrick()
	{
		if (this.breakingPlate)
		{
			return;
		}
		this.breakingPlate = true;
		base.rigidbody2D.velocity = Vector2.zero;
		this.animBehaviour = true;
		this.blockMovement = true;
		Collider2D[] nearby = Physics2D.OverlapCircleAll(base.transform.position, 5f);
		for (int i = 0; i < nearby.Length; i++)
		{
			Collider2D collider2D = nearby[i];
			if (collider2D.GetComponent<Plate>())
			{
				collider2D.GetComponent<Plate>().ReadyToBreak();
			}
		}
		base.StartCoroutine(this.JumpAndHitPlates());
	}
	/// <summary>
	/// After one second the hero rises 3 units at 25 units per second (about 0.12 s), pauses 0.2 s,
	/// drops back at 50 units per second, and spawns the break effect.
	/// </summary>
	private IEnumerator JumpAndHitPlates()
	{
		this.anim.SetInteger("state", 13);
		yield return new WaitForSeconds(1f);
		Vector3 startPos = base.transform.position;
		Vector3 targetPos = base.transform.position + Vector3.up * 3f;
		this.anim.SetInteger("state", 13);
		while (Vector3.Distance(base.transform.position, targetPos) > 0.1f)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, targetPos, Time.deltaTime * 25f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		while (Vector3.Distance(base.transform.position, startPos) > 0.1f)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, startPos, Time.deltaTime * 50f);
			yield return new WaitForEndOfFrame();
		}
		if (this.breakPlateEffect)
		{
			UnityEngine.Object.Instantiate(this.breakPlateEffect, base.transform.position - Vector3.up, Quaternion.identity);
		}
		this.breakingPlate = false;
		yield break;
	}
	public void StopBreakPlatesTrick()
	{
		this.blockMovement = false;
		this.ResetAnim();
	}
	/// <summary>
	/// A Plate target is cleared after breaking; a DemonSkate target stays as the interaction
	/// object.
	/// </summary>
	public void BreakPlates()
	{
		if (this.interactionObject)
		{
			if (this.interactionObject.GetComponent<Plate>())
			{
				this.interactionObject.GetComponent<Plate>().BreakTrick();
				this.interactionObject = null;
			}
			else if (this.interactionObject.GetComponent<DemonSkate>())
			{
				this.interactionObject.GetComponent<DemonSkate>().Break();
			}
		}
	}
	/// <summary>
	/// Chooses the default state: air is 7, ground movement is 1, idle is 0, and idle for more than
	/// one second on the skate is 11. A grounded skate hero idle for 1.5 s with no input keeps 11,
	/// because neither idle branch applies.
	/// </summary>
	private void SetAnimations()
	{
		// Reaching the air state 7 releases the animation lock; on the ground it also returns to
		// idle.
		if (this.anim.GetInteger("state") == 7 && this.animBehaviour)
		{
			this.animBehaviour = false;
			if (this.grounded)
			{
				this.anim.SetInteger("state", 0);
			}
		}
		if (this.animBehaviour || this.cutScene)
		{
			return;
		}
		// Kinematic or forwarding input keeps the hero idle.
		if (base.rigidbody2D.isKinematic || this.transferInputTo)
		{
			this.anim.SetInteger("state", 0);
			return;
		}
		if (!this.grounded && !this.animBehaviour)
		{
			this.anim.SetInteger("state", 7);
		}
		if (this.grounded)
		{
			if (this.standTimer > 1f && this.onSkate)
			{
				this.anim.SetInteger("state", 11);
			}
			if (Mathf.Abs(this.inputH) > 0f && !this.blockMovement)
			{
				this.anim.SetInteger("state", 1);
			}
			else if (!this.onSkate || (this.onSkate && this.standTimer < 1f))
			{
				this.anim.SetInteger("state", 0);
			}
			if (this.anim.GetInteger("state") == 7)
			{
				this.anim.SetInteger("state", 0);
			}
		}
	}
	/// <summary>
	/// Marks the enemy nearest to the hero within 30 units with closestEnemy and clears the flag on
	/// the other enemies found; enemies outside the circle keep their flag.
	/// </summary>
	private void CheckClosestEnemy()
	{
		Collider2D[] nearby = Physics2D.OverlapCircleAll(base.transform.position, 30f);
		List<Enemy> enemies = new List<Enemy>();
		for (int i = 0; i < nearby.Length; i++)
		{
			Collider2D collider2D = nearby[i];
			if (collider2D.GetComponent<Enemy>())
			{
				enemies.Add(collider2D.GetComponent<Enemy>());
			}
		}
		float closestDistance = float.PositiveInfinity;
		Enemy closest = null;
		Enemy enemy2 = null;
		foreach (Enemy enemy in enemies)
		{
			if (Vector3.Distance(enemy.transform.position, base.transform.position) < closestDistance)
			{
				closestDistance = Vector3.Distance(enemy.transform.position, base.transform.position);
				closest = enemy;
			}
		}
		foreach (Enemy enemy in enemies)
		{
			if (enemy != closest && enemy != enemy2)
			{
				enemy.closestEnemy = false;
			}
			else
			{
				enemy.closestEnemy = true;
			}
		}
	}
	/// <summary>
	/// inertion is replaced only by a slope vector of greater magnitude.
	/// </summary>
	private void MoveBySlope(float slope)
	{
		if (base.rigidbody2D.isKinematic)
		{
			return;
		}
		Vector2 oldInertion = this.inertion;
		this.slopeVector = this.slopeDir * slope * this.slopeSpeed;
		if (this.slopeVector.magnitude > oldInertion.magnitude)
		{
			this.inertion = this.slopeVector;
		}
	}
	private void GetDown()
	{
		UnityEngine.Debug.Log("GetDown");
		if (this.interactionObject)
		{
			this.interactionObject.SendMessage("GetDown", SendMessageOptions.DontRequireReceiver);
		}
		if (this.rail)
		{
			this.rail.GetDown();
		}
	}
	/// <summary>
	/// Casts two rays 6·scale.y long straight down from charLenght ahead and behind. The slope is
	/// the height difference front minus back: 1.0 and 0.6 give 0.4, and slopeDir points up and
	/// forward. A miss or a trigger on either ray resets slopeDir to right and returns 0.
	/// </summary>
	private float CalculateSlope()
	{
		if (base.rigidbody2D.isKinematic)
		{
			return 0f;
		}
		this.hit1 = Physics2D.Raycast(this.position + (Vector2)base.transform.right * this.charLenght, -base.transform.up, 6f * base.transform.localScale.y, this.groundedMask);
		this.hit2 = Physics2D.Raycast(this.position - (Vector2)base.transform.right * this.charLenght, -base.transform.up, 6f * base.transform.localScale.y, this.groundedMask);
		float slope = 0f;
		this.slopeDir = this.hit1.point - this.hit2.point;
		UnityEngine.Debug.DrawLine(new Vector3(this.hit2.point.x, this.hit2.point.y, 0f), new Vector3(this.hit1.point.x, this.hit1.point.y, 0f));
		if (this.hit1 && this.hit2 && !this.hit1.collider.isTrigger && !this.hit2.collider.isTrigger)
		{
			slope = this.hit1.point.y - this.hit2.point.y;
			return this.hit1.point.y - this.hit2.point.y;
		}
		this.slopeDir = Vector2.right;
		return slope;
	}
	/// <summary>
	/// While groundHit is pending, the animation is left for DoAttack.
	/// </summary>
	public void StopTransition()
	{
		this.changingState = false;
		if (!this.groundHit)
		{
			this.anim.SetInteger("state", 0);
			this.animBehaviour = false;
		}
	}
	private void StartTransition()
	{
		this.anim.SetInteger("state", 10);
		this.changingState = true;
		this.animBehaviour = true;
	}
	/// <summary>
	/// Needs unlocked ability 0, enough energy, free movement and permission; energy is deducted
	/// only when a demon prefab is assigned. Update calls this only when no instance exists.
	/// </summary>
	public void CallDemon()
	{
		if (this.blockMovement || !this.canUseDemon || HeroStats.instance.abillities[0].level == 0 || HeroStats.instance.energy < this.demonCallCost)
		{
			return;
		}
		if (this.demon)
		{
			HeroStats.instance.energy -= this.demonCallCost;
			this.demonInst = (UnityEngine.Object.Instantiate(this.demon, base.transform.position + Vector3.up, Quaternion.identity) as GameObject);
		}
	}
	public void ResetAnim()
	{
		this.anim.SetInteger("state", 0);
		this.animBehaviour = false;
	}
	/// <summary>
	/// Flips to match the sign of the input; zero leaves the facing unchanged.
	/// </summary>
	private void Move(float dir)
	{
		if (dir > 0f && !this.facingRight)
		{
			this.Flip();
		}
		if (dir < 0f && this.facingRight)
		{
			this.Flip();
		}
	}
	/// <summary>
	/// On a rail, jumped is cleared first so a rail jump is always allowed. Ground jumps use jumped
	/// to stop repeats. Airborne jumps are skate-only wall jumps. Rail.Jump runs at the end either
	/// way.
	/// </summary>
	public void Jump()
	{
		if (this.rail)
		{
			this.jumped = false;
		}
		if (!this.canJump || this.blockMovement)
		{
			return;
		}
		if (this.interactionObject)
		{
			this.interactionObject.SendMessage("DoJump", SendMessageOptions.DontRequireReceiver);
		}
		this.bRail = false;
		base.rigidbody2D.drag = 0f;
		if (this.grounded)
		{
			if (this.jumped)
			{
				return;
			}
			this.jumped = true;
			this.grounded = false;
			Vector3 velocity = base.rigidbody2D.velocity;
			if (this.onSkate)
			{
				this.anim.SetInteger("state", 3);
				this.animBehaviour = true;
				base.rigidbody2D.AddForce(new Vector2(0f, this.jumpforce), ForceMode2D.Impulse);
			}
			else
			{
				this.anim.SetInteger("state", 3);
				this.animBehaviour = true;
				base.rigidbody2D.AddForce(new Vector2(0f, this.jumpForceLegs), ForceMode2D.Impulse);
			}
			// When pushed, the vertical velocity is also set directly to the jump force, keeping
			// the horizontal velocity read before the jump.
			if (this.pushed)
			{
				if (this.onSkate)
				{
					velocity.y = this.jumpforce;
				}
				else
				{
					velocity.y = this.jumpForceLegs;
				}
				base.rigidbody2D.velocity = velocity;
			}
		}
		else
		{
			if (!this.onSkate)
			{
				return;
			}
			if (this.currentVerticalJump < this.maxVerticalJumps && !this.startWallJump)
			{
				// The wall ray runs 2·|scale.x| along the facing; the first solid non-rail
				// collider that differs from the previous wall starts a vertical jump with that
				// wall's normal.
				RaycastHit2D[] hits = Physics2D.RaycastAll(this.position, Vector2.right * base.transform.localScale.x, 2f * Mathf.Abs(base.transform.localScale.x), this.groundedMask);
				for (int i = 0; i < hits.Length; i++)
				{
					RaycastHit2D raycastHit2D = hits[i];
					if (raycastHit2D.collider != null && raycastHit2D.collider != null && !raycastHit2D.collider.GetComponent<Rails>() && !raycastHit2D.collider.isTrigger && this.lastWallJumpGO != raycastHit2D.transform.gameObject)
					{
						if (this.verticalJumpEffect)
						{
							UnityEngine.Object.Instantiate(this.verticalJumpEffect, raycastHit2D.point, Quaternion.LookRotation(raycastHit2D.normal));
						}
						this.lastWallJumpGO = raycastHit2D.transform.gameObject;
						this.VerticalJump(raycastHit2D.normal.x);
						break;
					}
				}
			}
		}
		if (this.rail)
		{
			this.rail.Jump();
		}
	}
	/// <summary>
	/// Triggered from DoTrick in the air: it deals the area hit and adds jump2force to the current
	/// velocity instead of replacing it. Random.Range(0, 2) picks animation 12 or 50.
	/// </summary>
	private void DoubleJump()
	{
		if (this.canDoubleJump && !this.startWallJump && !this.doubleJumped)
		{
			this.DoubleJumpHit();
			this.doubleJumped = true;
			this.wallJumping = false;
			BattleSystem.instance.AddRage(1);
			int variant = UnityEngine.Random.Range(0, 2);
			if (variant == 0)
			{
				this.anim.SetInteger("state", 12);
			}
			else
			{
				this.anim.SetInteger("state", 50);
			}
			this.canDoubleJump = false;
			this.animBehaviour = true;
			base.rigidbody2D.velocity += new Vector2(0f, this.jump2force);
			if (this.doubleJumpEffect)
			{
				UnityEngine.Object.Instantiate(this.doubleJumpEffect, base.transform.position - Vector3.up * 0.5f, Quaternion.identity);
			}
		}
	}
	public void Disable()
	{
		this.anim.SetInteger("state", 0);
		base.enabled = false;
	}
	public void StopTrick()
	{
		this.anim.SetInteger("state", 7);
	}
	/// <summary>
	/// Alternating between states 4 and 8 lets consecutive wall jumps restart a state, and
	/// ForceStateNormalizedTime(0) starts it from the beginning. A normal with x &gt; 0 leaves the
	/// hero facing left, toward the wall; EndWallJump flips back.
	/// </summary>
	private void VerticalJump(float dir)
	{
		if (this.anim.GetInteger("state") == 4)
		{
			this.anim.SetInteger("state", 8);
		}
		else
		{
			this.anim.SetInteger("state", 4);
		}
		this.anim.ForceStateNormalizedTime(0f);
		if (dir > 0f)
		{
			if (base.transform.localScale.x > 0f)
			{
				this.Flip();
			}
		}
		if (dir < 0f)
		{
			if (base.transform.localScale.x < 0f)
			{
				this.Flip();
			}
		}
		// Setting startWallJump freezes Update until StopWallJump launches the hero.
		this.startWallJump = true;
		this.wallJumping = true;
		this.wallJumpDir = dir;
		this.animBehaviour = true;
	}
	private void ResetWallJump()
	{
		this.startWallJump = false;
		this.wallJumping = false;
	}
	public void SpawnTransition1Effect()
	{
		if (this.transition1Effect)
		{
			UnityEngine.Object.Instantiate(this.transition1Effect, base.transform.position, Quaternion.identity);
		}
	}
	public void SpawnTransition2Effect()
	{
		if (this.transition2Effect)
		{
			UnityEngine.Object.Instantiate(this.transition2Effect, base.transform.position, Quaternion.identity);
		}
	}
	/// <summary>
	/// Checks only when alive, non-kinematic and not rising fast, or when already grounded. With a
	/// jumpforce of 20, the check runs only once the vertical velocity is under 10. The probe
	/// circle sits 1.1·scale.y below the collider center with its radius shrunk by 0.1.
	/// </summary>
	public bool Grounded()
	{
		if ((this.health > 0 && !base.rigidbody2D.isKinematic && base.rigidbody2D.velocity.y < this.jumpforce / 2f) || this.grounded)
		{
			this.groundColliders = Physics2D.OverlapCircleAll((Vector2)base.transform.position + (this.circle_collider.center - (Vector2)Vector3.up * 1.1f * base.transform.localScale.y), this.circle_collider.radius * base.transform.localScale.y - 0.1f, this.groundedMask);
			for (int i = 0; i < this.groundColliders.Length; i++)
			{
				this.groundCollider = this.groundColliders[i];
				if (!this.groundCollider.isTrigger && this.groundCollider.gameObject)
				{
					// A new ground resets groundLastPos so LateUpdate does not see a jump in the
					// offset.
					if (this.groundCollider.gameObject != this.ground)
					{
						this.groundLastPos = this.groundCollider.gameObject.transform.position;
					}
					this.ResetWallJump();
					this.ground = this.groundCollider.gameObject;
					if (!this.grounded)
					{
						this.Landed();
					}
					if (!this.animBehaviour && this.jumped)
					{
						this.jumped = false;
					}
					// Also lands when the jump animation (state 3) is still showing once the
					// upward speed has dropped under 1.
					if (this.anim.GetInteger("state") == 3)
					{
						if (base.rigidbody2D.velocity.y < 1f)
						{
							this.Landed();
						}
					}
					this.test = true;
					// Standing on anything but a rail detaches from the current rail.
					if (!this.groundCollider.transform.GetComponent<Rails>())
					{
						if (this.rail)
						{
							this.rail.Jump();
						}
						this.bRail = false;
						this.rail = null;
					}
					return true;
				}
			}
		}
		this.animGrounded = false;
		this.test = false;
		return false;
	}
	/// <summary>
	/// Resets all airtime state (wall jumps, double jump, trick). On legs it sets landing, which
	/// blocks FixedUpdate movement until StopLanding. It ends with animBehaviour set and state 5.
	/// </summary>
	private void Landed()
	{
		this.trick = false;
		this.wallJumping = false;
		if (this.onSkate)
		{
			this.jumped = false;
		}
		this.currentVerticalJump = 0;
		this.animJump = false;
		this.animGrounded = true;
		this.animJumpWOSkate = false;
		this.startWallJump = false;
		this.canDoubleJump = true;
		this.doubleJumped = false;
		this.animBehaviour = false;
		this.lastWallJumpGO = null;
		if (!this.onSkate)
		{
			this.landing = true;
		}
		this.animBehaviour = true;
		this.anim.SetInteger("state", 5);
		if (this.landingEffect && this.onSkate)
		{
			UnityEngine.Object.Instantiate(this.landingEffect, base.transform.position - Vector3.up * 2.3f, base.transform.rotation);
		}
		if (this.landingEffectLegs && !this.onSkate)
		{
			UnityEngine.Object.Instantiate(this.landingEffectLegs, base.transform.position - Vector3.up * 2.3f, base.transform.rotation);
		}
		this.grounded = true;
	}
	/// <summary>
	/// The breaking animation is kept while a plate trick runs.
	/// </summary>
	public void StopLanding()
	{
		this.hitting = false;
		this.landing = false;
		this.jumped = false;
		if (!this.breakingPlate)
		{
			this.animBehaviour = false;
			this.anim.SetInteger("state", 0);
		}
	}
	public void StopTakingDamage()
	{
		this.animDamage = false;
	}
	/// <summary>
	/// Many calculations read the sign of localScale.x as the facing, so that sign and facingRight
	/// must change together.
	/// </summary>
	public void Flip()
	{
		Vector3 localScale = base.transform.localScale;
		localScale.x = -localScale.x;
		base.transform.localScale = localScale;
		this.facingRight = !this.facingRight;
	}
	public void TakeDamage(int count)
	{
		this.TakeDamage(count, null);
	}
	/// <summary>
	/// Skips the died, god and block checks of TakeDamage, but still calls Die only once.
	/// </summary>
	public void TakeDamageCustomSound(int count, AudioClip customSound)
	{
		this.PlaySoundInstance(customSound);
		this.health -= count;
		if (this.health <= 0 && !this.died)
		{
			this.Die();
		}
	}
	/// <summary>
	/// While blocking, damage is reduced only when the hero faces the source, judged from the
	/// source's x against the sign of localScale.x. A count of 10 with blockMod 0.35 gives 3.5,
	/// cast to 3; from behind the full 10 applies.
	/// </summary>
	public void TakeDamage(int count, Enemy enemy_source)
	{
		if (this.died)
		{
			return;
		}
		if (this.god)
		{
			return;
		}
		if (this.hurtSounds.Length > 0)
		{
			this.PlaySoundInstance(this.hurtSounds[UnityEngine.Random.Range(0, this.hurtSounds.Length)]);
		}
		if (this.block && enemy_source)
		{
			Vector3 position = enemy_source.transform.position;
			bool facingSource = false;
			if ((position.x < base.transform.position.x && base.transform.localScale.x < 0f) || (position.x > base.transform.position.x && base.transform.localScale.x > 0f))
			{
				facingSource = true;
			}
			this.anim.SetInteger("state", 99);
			if (facingSource)
			{
				float reduced = (float)count * this.blockMod;
				this.health -= (int)reduced;
			}
			else
			{
				this.health -= count;
			}
		}
		else
		{
			this.health -= count;
		}
		if (this.health <= 0 && !this.died)
		{
			if (enemy_source)
			{
				enemy_source.OnKillHero();
			}
			this.Die();
		}
	}
	public void StopTakeDamageBlock()
	{
		this.anim.SetInteger("state", 13);
	}
	/// <summary>
	/// died is set last, after the death animation, the game notification and clearing the rail.
	/// </summary>
	public void Die()
	{
		this.PlayDieAnim();
		Game.instance.Die();
		if (this.rail)
		{
			this.rail.Clear();
		}
		this.died = true;
	}
	/// <summary>
	/// Unity also calls a MonoBehaviour method with this name in the editor when the component is
	/// reset.
	/// </summary>
	public void Reset()
	{
		this.ResetAnim();
		this.blockMovement = false;
		this.died = false;
		this.health = this.maxHealth;
	}
	public void PlayDieAnim()
	{
		this.animBehaviour = true;
		this.blockMovement = true;
		this.anim.SetInteger("state", 14);
	}
	/// <summary>
	/// Zeroes the velocity and then launches away from the wall: dir 1 with jumpWallforce 10 gives
	/// an impulse of (10, 15). wallJumping stays set, blocking FixedUpdate movement until landing
	/// or a double jump.
	/// </summary>
	public void StopWallJump()
	{
		base.rigidbody2D.velocity = Vector2.zero;
		base.rigidbody2D.AddForce(new Vector2(this.wallJumpDir * this.jumpWallforce, this.jumpWallforce * 1.5f), ForceMode2D.Impulse);
		this.currentVerticalJump++;
		this.startWallJump = false;
		this.wallJumping = true;
		BattleSystem.instance.AddRage(1);
	}
	/// <summary>
	/// Trick 0 needs ground; tricks 1 and 2 work anywhere. Each effect is parented to the hero and
	/// given a reference to it.
	/// </summary>
	public void DoSpecialTrick(int id)
	{
		if (!this.blockMovement && this.grounded && id == 0)
		{
			GameObject specialTrick = UnityEngine.Object.Instantiate(this.spTrickPrefab_df, base.transform.position, Quaternion.identity) as GameObject;
			specialTrick.transform.parent = base.transform;
			specialTrick.GetComponent<Special_Trick>().hero = this;
		}
		if (id == 1 && !this.blockMovement)
		{
			GameObject specialTrick = UnityEngine.Object.Instantiate(this.spTrickPrefab_dk, base.transform.position, Quaternion.identity) as GameObject;
			specialTrick.transform.parent = base.transform;
			specialTrick.GetComponent<Special_Trick>().hero = this;
		}
		if (id == 2 && !this.blockMovement)
		{
			GameObject specialTrick = UnityEngine.Object.Instantiate(this.spTrickPrefab_beam, base.transform.position, Quaternion.identity) as GameObject;
			specialTrick.transform.parent = base.transform;
			specialTrick.GetComponent<Special_Trick>().hero = this;
		}
	}
	public void EndWallJump()
	{
		this.anim.SetInteger("state", 0);
		this.animBehaviour = false;
		this.Flip();
	}
	/// <summary>
	/// Only starts the animation; block is set separately by ActivateBlock.
	/// </summary>
	public void StartBlock()
	{
		if (this.onSkate || this.block)
		{
			return;
		}
		this.animBehaviour = true;
		this.anim.SetInteger("state", 13);
	}
	public void ActivateBlock()
	{
		this.block = true;
	}
	public void DeactivateBlock()
	{
		this.block = false;
	}
	public void StopBlock()
	{
		this.DeactivateBlock();
		this.ResetAnim();
		this.changeStatepressed = false;
	}
	/// <summary>
	/// On the skate, an airborne press double jumps and marks rail grinding. A grounded press at a
	/// breakable Plate or a DemonSkate starts the break trick and returns before the DoTrick
	/// message is forwarded.
	/// </summary>
	private void DoTrick()
	{
		if (this.onSkate && !this.breakingPlate)
		{
			if (!this.grounded)
			{
				this.DoubleJump();
			}
			if (this.interactionObject)
			{
				if (!this.interactionObject.GetComponent<Plate>() && !this.interactionObject.GetComponent<DemonSkate>())
				{
					if (!this.grounded)
					{
						this.trick = true;
					}
					this.bRail = true;
				}
				if (this.grounded)
				{
					if (this.interactionObject.GetComponent<Plate>() && this.interactionObject.GetComponent<Plate>().breakTrick)
					{
						this.StartBreakPlatesTrick();
						return;
					}
					if (this.interactionObject.GetComponent<DemonSkate>())
					{
						this.StartBreakPlatesTrick();
						return;
					}
				}
			}
			else if (!this.grounded)
			{
				this.bRail = true;
			}
		}
		if (this.interactionObject)
		{
			this.interactionObject.SendMessage("DoTrick", SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Does not interrupt a clip that is already playing.
	/// </summary>
	private void PlaySound(int id)
	{
		if (base.audio && this.sounds[id] && !base.audio.isPlaying)
		{
			base.audio.clip = this.sounds[id];
			base.audio.Play();
		}
	}
	/// <summary>
	/// Each sound gets its own temporary object, destroyed after the clip's length.
	/// </summary>
	private void PlaySoundInstance(int id)
	{
		GameObject soundObject = new GameObject(this.sounds[id].name);
		soundObject.AddComponent<AudioSource>();
		if (soundObject.audio && this.sounds[id])
		{
			soundObject.audio.clip = this.sounds[id];
			soundObject.audio.Play();
			UnityEngine.Object.Destroy(soundObject, this.sounds[id].length);
		}
	}
	private void PlaySoundInstance(AudioClip clip)
	{
		if (!clip)
		{
			return;
		}
		GameObject soundObject = new GameObject(clip.name);
		soundObject.AddComponent<AudioSource>();
		if (soundObject.audio && clip)
		{
			soundObject.audio.clip = clip;
			soundObject.audio.Play();
			UnityEngine.Object.Destroy(soundObject, clip.length);
		}
	}
	/// <summary>
	/// Voice lines are limited to one per 5 seconds.
	/// </summary>
	public void OnKillEnemy()
	{
		if (this.killEnemySounds.Length == 0 || this.sayTimer > 0f)
		{
			return;
		}
		this.sayTimer = 5f;
		AudioSource.PlayClipAtPoint(this.killEnemySounds[UnityEngine.Random.Range(0, this.killEnemySounds.Length)], base.transform.position, 1f);
	}
	public void AddBuff(Buff b)
	{
		this.buffs.Add(b);
	}
	/// <summary>
	/// Removes the buff, then rebuilds the list from the entries that do not compare equal to null.
	/// </summary>
	public void RemoveBuff(Buff b)
	{
		this.buffs.Remove(b);
		List<Buff> list = new List<Buff>();
		for (int i = 0; i < this.buffs.Count; i++)
		{
			if (this.buffs[i] != null)
			{
				list.Add(this.buffs[i]);
			}
		}
		this.buffs = list;
	}
	/// <summary>
	/// Any collision while skating ends rail grinding.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (this.onSkate)
		{
			this.bRail = false;
		}
	}
	public Hero()
	{
	}
	/// <summary>
	/// ammo is spent one round at a time by Shoot and raised by AddPilaAmmo without a cap.
	/// </summary>
	[System.Serializable]
	public class ShootParams
	{
		public GameObject pilaPrefab;
		public int ammo;
	}
}
