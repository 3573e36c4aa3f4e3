/*
 * Rolls a projectile in one fixed horizontal direction, chosen at Start from the sign of its
 * forward axis. It explodes when lifeTime expires or on any frame the hero is within checkDist. It
 * drives itself only while a ray of length groundDist finds solid ground below it.
 */
using UnityEngine;

public class RollingProjectile : MonoBehaviour {

    public float maxSpeed;
	public float acceleration;

	private float currentSpeed;

    public float lifeTime;

    public GameObject explosion;

    public float checkDist;

    public float groundDist;
    public LayerMask groundMask;

    private float dir;

	// Use this for initialization
	void Start () 
    {
        Invoke("Explode", lifeTime);
        Debug.Log(transform.right.x);
        // A zero forward.x counts as moving right.
        if (transform.forward.x < 0)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }
	}

    public void Explode()
    {
        if (explosion)
            Instantiate(explosion, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }

    public void Check()
    {
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(transform.position, checkDist);
        foreach (Collider2D overlap in overlaps)
        {
            if (overlap.gameObject == Hero.instance.gameObject)
            {
                Explode();
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        Check();
        if(Grounded())
        {
            Movement();
        }
	}



    private void Movement()
    {
       
            Move(dir);
        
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

        // currentSpeed approaches maxSpeed·dir by acceleration·deltaTime per frame. For example,
        // maxSpeed 4 with acceleration 8 reaches full speed in 0.5 s of grounded frames.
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
