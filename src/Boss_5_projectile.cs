/*
 * Moves a projectile along a Bezier curve from its spawn point to finalPos and sweeps a raycast
 * over each frame's movement to find what it hits. Hit deals damage only when no bounces are
 * allowed, counts hits and destroys the object after more hits than allowed_bounces. Reaching the
 * curve's end counts as a hit on the projectile itself. Unless dontDestroy is set, the object is
 * also destroyed 15 seconds after Start.
 */
using UnityEngine;

public class Boss_5_projectile : MonoBehaviour {
    public Bezier curve;
    public Vector3 finalPos;

    public float curvy;

    /// <summary>
    /// Blocks hits on owner until DoTrick sets it.
    /// </summary>
    private bool canHitOwner;

    public float speed;

    public int damage;
    public GameObject owner;

    public float rangeHit;

    public bool hitEnemy = true;

    public GameObject hitEffect;
    public string ignoreTag;

    Vector3 lastPos;

    public bool canBeHitted;
    public LayerMask mask;
    public bool dontDestroy;
    float t;

    public Vector2 shake;
    public float gravity;

    /// <summary>
    /// Hits tolerated before destruction; while above zero, Update returns early and Hit deals no
    /// damage.
    /// </summary>
    public int allowed_bounces; 
    int bounced_count;

    public GameObject explosion;

    // Use this for initialization
    void Start() {
        GenerateCurve();
        canHitOwner = false;
        if (!dontDestroy) {
            Destroy(gameObject, 15f);
        }

        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update() {
        // With bounces allowed nothing below runs, so the projectile neither follows the curve nor
        // casts rays; only OnTriggerEnter2D reaches Hit.
        if (allowed_bounces > 0) {
            return;
        }

        transform.position = curve.GetPointAtTime(t);
        // The curve parameter advances by speed per second, e.g. speed 0.5 reaches t = 1 after 2
        // seconds.
        t += Time.deltaTime * speed;


        if (gravity > 0.1f) {
            transform.Translate(-Vector3.up * gravity * Time.deltaTime);
        }

        // Offers this object as the hero's interaction object while within rangeHit. On leaving it
        // clears the field only if it still points here, so another object's claim is kept.
        if (canBeHitted) {
            if (Vector2.Distance(transform.position, Hero.instance.transform.position) < rangeHit) {
                Hero.instance.interactionObject = gameObject;
            } else if (Hero.instance.interactionObject == gameObject) {
                Hero.instance.interactionObject = null;
            }
        }

        float dist = Vector3.Distance(lastPos, transform.position);

        // The ray is cast from lastPos toward the new position, over the distance moved this
        // frame, so fast frames can still register a collider crossed between positions.
        Vector2 dir = transform.position - lastPos;
        RaycastHit2D hit = Physics2D.Raycast(lastPos, dir, dist, mask);
        if (hit.collider != null) {
            Hit(hit.collider.gameObject);
        }

        lastPos = transform.position;

        // Reaching the curve's end runs Hit on the projectile itself, which with allowed_bounces 0
        // destroys it.
        if (t >= 1) {
            Hit(gameObject);
        }
    }

    void DoTrick() {
        if (canHitOwner) {
            return;
        }

        transform.forward = -transform.forward;
        canHitOwner = true;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (!col.isTrigger && col.tag != ignoreTag) {
            Hit(col.gameObject);
        }

    }

    void Hit(GameObject go) {
        // With hitEnemy off, enemies neither take damage nor count as a hit.
        if (!hitEnemy && go.GetComponent<Enemy>()) {
            return;
        }

        if (go == owner && !canHitOwner) {
            return;
        }

        if (allowed_bounces == 0) {
            if (go.GetComponent<Hero>()) {
                Hero.instance.TakeDamage(damage);
            }

            if (hitEnemy && go.GetComponent<Enemy>()) {
                go.GetComponent<Enemy>().TakeDamage(damage, owner, false);
            }

            go.SendMessage("TakeDamageWorld", damage, SendMessageOptions.DontRequireReceiver);
        }



        if (hitEffect) {
            Instantiate(hitEffect, transform.position, Quaternion.identity);
        }

        bounced_count++;

        // E.g. with allowed_bounces 2 the projectile survives two hits and is destroyed on the
        // third.
        if (bounced_count > allowed_bounces) {
            if (explosion && allowed_bounces > 0) {
                Instantiate(explosion, transform.position, Quaternion.identity);
            }

            Destroy(gameObject);
        }


        Camera.main.GetComponent<CameraShake>().ShakeOnce(shake.x, shake.y);
    }



    void GenerateCurve() {
        // Handles scale with curvy, e.g. curvy 4 gives (4,-4,0) and (-2,4,0).
        Vector3 handle1 = Vector3.right * curvy - Vector3.up * curvy;
        Vector3 handle2 = Vector3.left * curvy / 2 + Vector3.up * curvy;

        curve = new Bezier(transform.position, handle1, handle2, finalPos);
    }

    void OnDrawGizmos() {
        int res = 100;
        Vector3 lastPos = curve.GetPointAtTime(0);
        for (int i = 0; i < res; i++) {
            Vector3 pos = curve.GetPointAtTime((float)i / (float)res);
            Gizmos.DrawLine(lastPos, pos);
            lastPos = pos;
        }
    }
}
