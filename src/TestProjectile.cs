/*
 * Moves the object along a ballistic arc computed each frame from its start position rather than
 * through physics. The arc peaks targetHeight up after timeOfFlight and lands targetDist further
 * along x after twice that, drifting heightDif vertically over the flight. An optional warning
 * marker tracks the landing point for half the rise time.
 */
using UnityEngine;

public class TestProjectile : MonoBehaviour
{
    public Vector3 initPos;
    public float initVel;

    public float initVelx;

    public float t;
    public Vector3 v;

    public float timeOfFlight;

    public float dist;
    public float targetHeight;

    public float targetDist;

    public float heightDif;

    public float speed;

    public GameObject warning;
    public GameObject warningPrefab;

    public Vector3 lastPos;
    public bool collidble;

    public LayerMask mask;

    public GameObject owner;

    public bool useWarning;

    public int damage;

    public GameObject hitEffect;

    // Use this for initialization
    void Start()
    {
        // Time to fall targetHeight from rest, from h = g t²/2: targetHeight 4.905 with gravity
        // -9.81 gives 1 second, and the whole arc takes 2 seconds.
        timeOfFlight = Mathf.Sqrt(targetHeight / (-Physics.gravity.y / 2f));

        initPos = transform.position;

        if (useWarning)
        {
            warning = Instantiate(warningPrefab, transform.position, Quaternion.identity) as GameObject;
            Destroy(warning, timeOfFlight / 2f);
        }

        // Hits only count from the apex onward, so the projectile cannot strike anything while
        // rising.
        Invoke("SetCollidble", timeOfFlight);

        collidble = false;
    }

    void SetCollidble()
    {
        collidble = true;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Horizontal speed spreads targetDist over the full flight; vertical launch speed
        // g·timeOfFlight falls to zero exactly at the apex.
        initVelx = targetDist / (timeOfFlight*2f);
        initVel = -Physics.gravity.y * timeOfFlight;
        v.x = GetPosXAt(t);
        v.y = GetPosYAt(t);

        Vector3 target = Vector3.zero;
        // Landing point at t = 2·timeOfFlight, where the parabola returns to start height plus
        // heightDif.
        target.x = GetPosXAt(timeOfFlight * 2f);
        target.y = GetPosYAt(timeOfFlight * 2f);

        Debug.DrawLine(transform.position, target);

        if (warning != null)
        {
            warning.transform.position = target;
        }

        transform.position = v;

        t += Time.deltaTime * speed;

        // Casting along the segment moved since last frame catches hits that a fast projectile
        // would otherwise skip between frames.
        Vector2 ray = (Vector2)transform.position - (Vector2)lastPos;
        float dist = Vector3.Distance(lastPos, transform.position);


        if (collidble)
        {
            RaycastHit2D hit = Physics2D.Raycast(lastPos, ray, dist, mask);
            if (hit.collider != null)
            {
                if (hit.collider.GetComponent<Hero>())
                {
                    hit.collider.GetComponent<Hero>().TakeDamage(damage);
                }
                if (hit.collider.GetComponent<Enemy>())
                {
                    hit.collider.GetComponent<Enemy>().TakeDamage(damage, owner, false);
                }

                Instantiate(hitEffect, transform.position, Quaternion.identity);
                Destroy(this.gameObject);
            }
        }

        lastPos = transform.position;
    }

    float GetPosXAt(float t)
    {
        float ret = initVelx * t + 0f * (t * t);
        ret += initPos.x;
        return ret;
    }

    float GetPosYAt(float t)
    {
        float ret = initVel * t + 0.5f * Physics.gravity.y * (t * t);
        ret += initPos.y;

        ret += heightDif * (t / (timeOfFlight * 2f));
        return ret;
    }
}
