/*
 * Holds the serializable setting groups that Enemy exposes in the inspector, one class per
 * behaviour, most switched by their own on flag. Fields hidden from the inspector carry runtime
 * state that Enemy writes during play, such as shootTimer, is_running or woundedDisableAttack.
 * FlySettings is the only group with logic: it picks the next waypoint for FlyCor.
 */
using UnityEngine;

[System.Serializable]
public class UpFromUnderground
{
	public bool on;
	public float up_speed = 1;
	public float up_delay;
	public float up_fx_offset = 3;
	public GameObject up_fx;
	/// <summary>
	/// Destination of the rise; Enemy sets it from the placed position, and the object starts
	/// upDistance along upDirection away from it.
	/// </summary>
	[HideInInspector]
	public Vector3 startPos;
	public bool useUpAnimation;
	public float thinkAfterUpDelay = 3;
	public float upDistance = 5;
	/// <summary>
	/// The default points down, so a rising enemy starts below its place; the midget cycle replaces
	/// it with a sideways direction.
	/// </summary>
	public Vector3 upDirection = -Vector3.up;
	[HideInInspector]
	public bool up = false;
}

[System.Serializable]
public class FlySettings
{
	public bool on;
	
	public bool onSpotAndSecondWaypointIsHero;
	public float fly_speed = 10;
	public Transform[] waypoints;
	/// <summary>
	/// Target of the current leg; random mode also uses it to avoid picking the same waypoint twice
	/// in a row.
	/// </summary>
	[HideInInspector]
	public Transform next_waypoint = null;
	public bool random = true;
	/// <summary>
	/// Starts at -1 so the first ordered pick is index 0; it stops at the last index, and FlyCor
	/// ends the flight when it gets there.
	/// </summary>
	[HideInInspector]
	public int current_waypoint_id = -1;

	public bool followWaypointWhileDelay;
	public float delayBetweenFlights = 10;
	public bool align_rot_to_waypoint;
	public bool fixedZ;


	/// <summary>
	/// Random mode excludes the current target, so with two or more waypoints the same one never
	/// repeats twice in a row; a single waypoint is kept.
	/// </summary>
	public Transform GetNextRandomWaypoint()
	{
		if(random)
		{
			System.Collections.Generic.List<Transform> waypointSet = new System.Collections.Generic.List<Transform>(waypoints);
			if(next_waypoint != null && waypointSet.Count > 1)
				waypointSet.Remove(next_waypoint);
			
			// With an empty list Range returns 0 and indexing throws.
			int index = Random.Range(0, waypointSet.Count);
			return waypointSet[index];
		}
		else
		{
			// With three waypoints, ordered picks go 0, 1, 2 and then stay on 2.
			current_waypoint_id ++;
			if(current_waypoint_id > waypoints.Length-1)
				current_waypoint_id = waypoints.Length-1;
			
			return waypoints[current_waypoint_id];
		}
	}
}

[System.Serializable]
public class ShootSettings
{
	public bool on;
	public float shootRate = 1;
	public float shootDistance = 50;
	/// <summary>
	/// Time.time after which Fight may start the next shot.
	/// </summary>
	[HideInInspector]
	public float shootTimer;
	
	public GameObject projSpawningEffect;
	public GameObject projectile;
	[HideInInspector]
	public GameObject spawningEffect;

	public Vector3 spawningEffectOffset;

	public Transform projectileEmitPivot;
	public Transform spawningEffectEmitPivot;

	public MultipleShot multipleShot;
	public SprayShot sprayShot;

	public bool arcShot;
	public bool horizontal;
	public float arcShotYForceAngle = 15;
	public float arcShotForce = 100;

}

[System.Serializable]
public class MultipleShot
{
	public bool on;
	public Transform bulletEmitPivot;
	public int directionCount = 8;
	public int shotsPerDirection = 3;
	public float delayBetweenShots = 0.3f;
}

[System.Serializable]
public class SprayShot
{
	public bool on;
	public Transform bulletEmitPivot;
	public int directionCount = 8;
	public int shotsPerDirection = 3;
	public float delayBetweenShots = 0.3f;
	public float spray_angle = 30;
}

[System.Serializable]
public class ChargeRunAttack
{
	public bool on;
	public float walkbackDistance = 20;
	public float runDistance = 20;
	public float runSpeed = 10;
	public float powerupDelay = 2;
	public float delayBetweenRuns = 10;
	public int damage = 10;
	public GameObject charge_powerup_effect;
	public GameObject charge_stop_effect;
	public Transform charge_trail_effect;
	
	[HideInInspector]
	public bool is_running;
	/// <summary>
	/// -100 makes the first charge run available at once: early on, Time.time + 100 already exceeds
	/// the default 10 s wait.
	/// </summary>
	[HideInInspector]
	public float last_run_time = -100;
}


[System.Serializable]
public class HeavyWound
{
	public bool on;
	public float hpPercentDamagedToCripple = 75;
	public Transform[] disabledPartsOnHeavyWound;
	/// <summary>
	/// Set by TakeDamage when the threshold is crossed; from then on Fight does not attack.
	/// </summary>
	[HideInInspector]
	public bool woundedDisableAttack;
	
	public bool changeIdleAnim;
}

[System.Serializable]
public class RotationWhileMoving
{
	public bool on;
	public float rollSpeed = 10;
}

[System.Serializable]
public class CustomAnimsAfterSpawn
{
	public bool on;
	public int[] statesToPlay;
	public int animationsCountToPlayMin = 1;
}

[System.Serializable]
public class CustomMeleeAttack
{
	public bool on;
	public Transform damaging_object;
	public float attackTimeLength = 4;
}

[System.Serializable]
public class LionOnlyForward
{
	public bool on;
	public float dieTime = 10;
}


[System.Serializable]
public class Teleport
{
	public bool on;
	public bool onSpot;
	public float delayBeforeInit = 1;
	public float delayBeforeHide = 1;
	public float delayBeforeTeleport = 1;
	public float delayBeforeTeleport2 = 1;
	public GameObject fxInit;
	public GameObject fxLand;
	public Transform[] teleportPoints;
	public Transform parent_after_teleport;
	public bool disable_move_after_teleport;
}

[System.Serializable]
public class TeamSettings
{
	public bool on;
	public Team team;
	/// <summary>
	/// Starts true so a team enemy first hunts other teams; it is cleared once no rival is found or
	/// the hero hits it.
	/// </summary>
	[HideInInspector]
	public bool searchEnemyAnimal = true;
}



[System.Serializable]
public class WoolfJumpAttack
{
	public bool on;
	
	public float jumpSpeed = 1;
	public float jumpDelay = 3;
	public float jumpHeight = 3;
	
	public AnimationCurve curve;
	
	public GameObject landFX;

	[HideInInspector]
	public bool isJumpInProgress;
}

[System.Serializable]
public class AdvancedMoveLogic
{
	public bool cantMoveAfterAttack;
	public float delayAfteAttack = 2;
	/// <summary>
	/// -100 so no post-attack pause applies before the first attack.
	/// </summary>
	[HideInInspector]
	public float lastAttackTime = -100;
}

[System.Serializable]
public class MidgetLogic
{
	public bool on;
	public float delayBetweenRuns = 4;
	public float jumpDistance = 10;
	public float jumpHeight = 3;
	public float jumpSpeed = 0.3f;
	/// <summary>
	/// Sign of the next hop, -1 for negative x; it flips after each full cycle.
	/// </summary>
	public float currentDir = -1;
	public AnimationCurve curveDown;
	public AnimationCurve curveUp;
}
