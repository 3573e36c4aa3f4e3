/*
 * Moves a boss projectile forward with a cosine zigzag and an optional downward drift. It detects
 * hits both by linecasting from last frame's position to the current one and through trigger
 * contacts. Hit ignores the owner until DoTrick has reversed the projectile. It applies damage
 * only when no bounces are allowed and counts hits until the count passes allowed_bounces, which
 * destroys the projectile. When canBeHitted is set, it offers itself as the hero's interaction
 * object while within rangeHit.
 */
using UnityEngine;

public class Boss_4_5_Proj : MonoBehaviour 
{
    bool canHitOwner;

    public float speed;

    public int damage;
    public GameObject owner;
    public float rangeHit;
    public GameObject hitEffect;
    public string ignoreTag;

    Vector3 lastPos;
    public bool canBeHitted;
    public LayerMask mask;

    public bool dontDestroy;

    [Header("Shit")]
    public float zigzagSpeed = 1;
    public float zigzagOffset = 1;
    float zigzag;
    float t;
    public float gravity;

    public int allowed_bounces; int bounced_count;
    public GameObject explosion;

	void Start () 
    {
        canHitOwner = false;
        if(!dontDestroy)
        Destroy(gameObject, 15);
        lastPos = transform.position;
	}
	
	void Update () 
    {
        // When any bounces are allowed, all movement and hit checks here are skipped.
        if (allowed_bounces > 0) return;
        t += Time.deltaTime * zigzagSpeed;
        // The cosine of the accumulated phase gives a vertical speed that swings between
        // +zigzagOffset and -zigzagOffset. zigzagSpeed sets how fast t advances.
        zigzag = Mathf.Cos(t);

        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        transform.Translate(Vector3.up * zigzag * zigzagOffset * Time.deltaTime);

        // Gravity at or below 0.1 is treated as none.
        if (gravity > 0.1f )
            transform.Translate(-Vector3.up * gravity * Time.deltaTime);


        if (canBeHitted)
        {
            if (Vector2.Distance(transform.position, Hero.instance.transform.position) < rangeHit)
                Hero.instance.interactionObject = this.gameObject;
            else if (Hero.instance.interactionObject == this.gameObject)
                Hero.instance.interactionObject = null;
        }

        // Casting along the segment moved since the last frame catches colliders that a fast
        // projectile would otherwise pass between frames.
        RaycastHit2D[] hits = Physics2D.LinecastAll(lastPos, transform.position, mask);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null && hit.collider.isTrigger == false)
            {
                
                Hit(hit.collider.gameObject);
            }
        }

        lastPos = transform.position;
	}

    void DoTrick()
    {
        if (canHitOwner) return;
        // Reverses the flight direction only once. After this the owner can be hit.
        transform.forward = -transform.forward;
        canHitOwner = true;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.isTrigger == false)
        {
            if (col.tag != ignoreTag)
            {
                GameObject other = col.gameObject;

                if (other.GetComponent<Hero>() || other.GetComponent<Enemy>())
                {
                    Hit(col.gameObject);
                }
            }
        }
    }

    void Hit(GameObject go)
    {
        // The owner is immune until DoTrick has run.
        if (go == owner && canHitOwner ==false) return;
        if (go.GetComponent<Enemy>())
            return;

        if (allowed_bounces == 0)
        {
            if (go.GetComponent<Hero>()) Hero.instance.TakeDamage(damage);
            if (go.GetComponent<Enemy>()) go.GetComponent<Enemy>().TakeDamage(damage, owner, false);
            go.SendMessage("TakeDamageWorld", damage, SendMessageOptions.DontRequireReceiver);
        }

        if (hitEffect) Instantiate(hitEffect, transform.position, Quaternion.identity);
        bounced_count++;


        // With allowed_bounces 0 the first hit destroys the projectile. With 2 it survives two
        // hits, then is destroyed on the third and spawns the explosion.
        if (bounced_count > allowed_bounces)
        {
            if (explosion && allowed_bounces > 0)
                Instantiate(explosion, transform.position, Quaternion.identity);

            Destroy(gameObject);
        }

    }

}
