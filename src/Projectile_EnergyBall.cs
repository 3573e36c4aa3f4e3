/*
 * Moves a projectile along its forward axis, optionally sinking it by gravity. Each frame a 2D
 * linecast from last frame's position catches anything it crossed, and trigger contacts go through
 * the same Hit path. Hit ignores the owner and enemies until DoTrick has sent the projectile back.
 * It deals damage only when no bounces are allowed, and destroys the projectile once its hit count
 * exceeds allowed_bounces. Within rangeHit, a hittable projectile registers itself as
 * Hero.instance.interactionObject.
 */
using UnityEngine;

public class Projectile_EnergyBall : MonoBehaviour {

    private bool canHitOwner;
    public float speed;
    public int damage;
    public GameObject owner;
    public float rangeHit;
    public GameObject hitEffect;
    public string ignoreTag;

    private Vector3 lastPos;

    public bool canBeHitted;

    public float hitSpeedMult = 2;

    public LayerMask mask;

    public bool dontDestroy;
    public float gravity;

    public int allowed_bounces;
    private int bounced_count;

    public GameObject explosion;

    // Use this for initialization
    void Start()
    {
        canHitOwner = false;
        if (!dontDestroy)
        {
            // The 15 s lifetime ends a projectile that never hits anything.
            Destroy(gameObject, 15.0f);
        }

        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        // With bounces allowed, this script neither moves the projectile nor linecasts. Hits then
        // come only through OnTriggerEnter2D.
        if (allowed_bounces > 0)
            return;

        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        if (gravity > 0.1f)
        transform.Translate(-Vector3.up * gravity * Time.deltaTime);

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

        float distance = Vector3.Distance(lastPos, transform.position);
        Vector2 direction = lastPos - transform.position;

        // The linecast spans the whole step, so a fast projectile cannot skip past thin colliders
        // between frames.
        RaycastHit2D[] hits = Physics2D.LinecastAll(lastPos, transform.position, mask);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null && !hit.collider.isTrigger)
            {
                Hit(hit.collider.gameObject);

            }
        }

        lastPos = transform.position;
    }

    private void DoTrick()
    {
        if (canHitOwner)
            return;

        // The projectile counts as in front of the hero when it lies on the side his localScale.x
        // sign faces. A hero who is grounded on his skate does not send it back.
        if (Hero.instance.transform.localScale.x > 0 && transform.position.x > Hero.instance.transform.position.x ||
            Hero.instance.transform.localScale.x < 0 && transform.position.x < Hero.instance.transform.position.x)
        {
            if (Hero.instance.onSkate && Hero.instance.grounded)
            {
                return;
            }
            transform.forward = -transform.forward;
            // For example, speed 5 with hitSpeedMult 2 returns at 10. canHitOwner blocks a second
            // reflection.
            speed *= hitSpeedMult;
            canHitOwner = true;
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!col.isTrigger && col.tag != ignoreTag)
        {
            Hit(col.gameObject);
            
        }
    }

    private void Hit(GameObject go)
    {
        // Until reflected, the projectile passes through its owner and through every enemy.
        if (go == owner && !canHitOwner)
            return;

        if (go.GetComponent<Enemy>() && !canHitOwner)
            return;

        // For example, with allowed_bounces 0 the first accepted hit deals damage and destroys the
        // projectile, with no explosion.
        if (allowed_bounces == 0)
        {
            if (go.GetComponent<Hero>())
                Hero.instance.TakeDamage(damage);

            if (go.GetComponent<Enemy>())
                go.GetComponent<Enemy>().TakeDamage(damage, owner, false);

            go.SendMessage("TakeDamageWorld", damage, SendMessageOptions.DontRequireReceiver);
        }

        if (hitEffect)
            Instantiate(hitEffect, transform.position, Quaternion.identity);

        bounced_count++;

        // With allowed_bounces 2, the third accepted hit destroys the projectile and spawns the
        // explosion.
        if (bounced_count > allowed_bounces)
        {
            if (explosion && allowed_bounces > 0)
                Instantiate(explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);

        }
    }
}
