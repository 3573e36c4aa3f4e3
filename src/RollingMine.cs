/*
 * Runs a mine that explodes when lifeTime expires, or on any frame the hero is within checkDist.
 * After a one-second delay it rolls toward the hero's side, but only while it is grounded. Within
 * rangeHit, a hittable mine registers itself as Hero.instance.interactionObject. DoTrick sets it
 * off harmlessly through ExplodeNoDamage.
 */
using UnityEngine;

public class RollingMine : MonoBehaviour {

    public float maxSpeed;
	public float acceleration;

	private float currentSpeed;

    public float lifeTime;
    public GameObject explosion;
    public GameObject explosionNoDamage;

    public float checkDist;

    public float rangeHit;
    public bool canBeHitted;

    public float groundDist;
    public LayerMask groundMask;

    private float timer;

	// Use this for initialization
	void Start () 
    {
        Invoke("Explode", lifeTime);

        // The mine cannot drive itself for the first second; Update counts this down.
        timer = 1;
	}

    private void DoTrick()
    {
        // It applies only when the mine lies on the side the hero faces, and not while he is
        // grounded on his skate.
        if (Hero.instance.transform.localScale.x > 0 && transform.position.x > Hero.instance.transform.position.x ||
            Hero.instance.transform.localScale.x < 0 && transform.position.x < Hero.instance.transform.position.x)
        {
            if (Hero.instance.onSkate && Hero.instance.grounded)
            {
                return;
            }
            ExplodeNoDamage();
        }

    }

    public void Explode()
    {
        if (explosion)
            Instantiate(explosion, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }

    public void ExplodeNoDamage()
    {
        if (explosionNoDamage)
            Instantiate(explosionNoDamage, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
	
    public void Check()
    {
        // Explosion does not depend on ground contact or the movement delay; it is checked every
        // frame.
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(transform.position,checkDist);
        foreach (Collider2D overlap in overlaps)
        {
            if(overlap.gameObject == Hero.instance.gameObject)
            {
                Explode();
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {

        if (canBeHitted)
        {
            if (Vector2.Distance(transform.position, Hero.instance.transform.position) < rangeHit)
            {
                Hero.instance.interactionObject = gameObject;
            }
            else if (Hero.instance.interactionObject == gameObject)
            {
                Hero.instance.interactionObject = null;
            }

        }


        Check();

        timer -= Time.deltaTime;
        if (Grounded() && timer <= 0)
        {
            Movement();

        }
	}



    private void Movement()
    {
        if (Hero.instance.transform.position.x < transform.position.x)
        {
            Move(-1f);
        }
        else
        {
            Move(1f);
        }
    }

    public bool Grounded()
    {
        RaycastHit2D[] hits =
            Physics2D.RaycastAll(transform.position, -Vector3.up, groundDist, groundMask);

        for (int i = 0; i < hits.Length; i++)
        {
            // Trigger colliders in the ground mask do not count as ground.
            if (!hits[i].collider.isTrigger)
                    return true;
        }

        return false;
    }

    private void Move(float dir)
    {
        Vector3 newVelocity = rigidbody2D.velocity;

        float anim_magnitude = Mathf.Clamp(maxSpeed - rigidbody2D.velocity.x, -maxSpeed, maxSpeed);

        // For example, acceleration 10 at 0.02 s per frame changes the speed by 0.2 each frame.
        // Swinging from +5 to −5 then takes 50 frames.
        currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed * dir, Time.deltaTime * acceleration);

        // This sets the horizontal velocity to currentSpeed and keeps the vertical velocity from
        // physics.
        newVelocity.x += currentSpeed - newVelocity.x;

        rigidbody2D.velocity = newVelocity;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, checkDist);
    }
}
