/*
 * Lets the hero grind along a rail. OnTriggerEnter2D attaches him when his bRail flag is set and
 * the rail is under him, or not under him at all. Once attached, Update casts a ray down from the
 * hero each frame and keeps a sparks effect at the contact point. When that ray stops finding the
 * rail after he has stood on it, GetDown detaches him. GetDown also disables the collider for half
 * a second before SetReady restores it as a trigger. The collidble flag switches the collider
 * between trigger and solid on every frame.
 */
using UnityEngine;

public class Rails : MonoBehaviour
{
    public bool collidble;
    /// <summary>
    /// Refreshed from Hero.instance in Update, so a trigger contact before the first Update does
    /// nothing.
    /// </summary>
    private GameObject hero;
    public float offset;
    public bool ready;
    public GameObject sparks;
    public GameObject customSparks;

    protected bool onRail;
    // Set once the hero stands on the rail, so that leaving it past an end lets him down.
    bool stoodOn;

    public AudioClip moveSound;
    public AudioClip HitSound;

    // Use this for initialization
    protected virtual void Start()
    {
        ready = true;
        if (collider2D)
        {
            collider2D.isTrigger = true;
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (!collider2D)
            return;

        // Applied every frame, so setting collidble from outside takes effect on the next Update.
        collider2D.isTrigger = !collidble;

        if (Hero.instance)
        {
            hero = Hero.instance.gameObject;
        }

        if (hero)
        {

            if (hero.GetComponent<Hero>().rail == this)
            {
                bool IsGrounded = false;

                LayerMask Mask = hero.GetComponent<Hero>().groundedMask;

                // An infinitely long downward ray from the hero's position, filtered by his
                // grounded mask. Any hit on this rail counts, even with other colliders above it.
                RaycastHit2D[] hits =
                   Physics2D.RaycastAll(new Vector2(hero.transform.position.x,
                       hero.transform.position.y), -Vector2.up, Mathf.Infinity, Mask);

                foreach (RaycastHit2D hit in hits)
                {
                    if (hit.transform == transform)
                    {
                        IsGrounded = stoodOn = true;


                        // One sparks object is made per rail and then reused. customSparks takes
                        // precedence over the hero's sparksPrefab.
                        if (!sparks)
                        {
                            if (!customSparks)
                            {
                                sparks = Instantiate(hero.GetComponent<Hero>().sparksPrefab,
                                    hit.point, Quaternion.LookRotation(hit.normal)) as GameObject;
                            }
                            else
                            {
                                sparks = Instantiate(customSparks,
                                    hit.point, Quaternion.LookRotation(hit.normal)) as GameObject;
                            }

                        }
                        else
                        {
                            // Sparks emit only while the hero moves faster than 0.5 and is
                            // grounded.
                            if (hero.rigidbody2D.velocity.magnitude > 0.5f && hero.GetComponent<Hero>().grounded)
                            {
                                sparks.particleSystem.enableEmission = true;
                            }
                            else
                            {
                                sparks.particleSystem.enableEmission = false;
                            }

                            sparks.transform.position = hit.point;
                            sparks.transform.rotation = Quaternion.LookRotation(hit.normal);
                        }

                        if(hit.transform != transform && sparks)
                        {
                            sparks.particleSystem.enableEmission = false;
                        }

                    }

                }

                if (!IsGrounded)
                {
                    if (sparks)
                        sparks.particleSystem.enableEmission = false;
                }
                // stoodOn keeps a hero who was attached before reaching the rail from being
                // dropped before he first lands on it.
                if (!IsGrounded && stoodOn)
                    GetDown();
            }
            else
            {
                if (sparks)
                    sparks.particleSystem.enableEmission = false;

            }
        }
        else
        {
            // Without a hero the rail stays a trigger.
            collidble = false;
        }
    }

    public void GetDown()
    {
        onRail = stoodOn = false;

        // For the 0.5 s until SetReady runs, the rail has no collider at all, so the hero falls
        // through instead of reattaching at once.
        collider2D.enabled = false;
        collidble = false;
        ready = false;
        hero.GetComponent<Hero>().rail = null;

        if (sparks)
            sparks.particleSystem.enableEmission = false;
        Invoke("SetReady", 0.5f);


    }

    public void Clear()
    {
        // A destroyed sparks object tests false, so a later Update on an attached rail creates a
        // new one.
        if (sparks)
        {
            Destroy(sparks);
        }
    }

    void SetReady()
    {
        collider2D.enabled = true;
        collider2D.isTrigger = true;
        ready = true;
    }

    /// <summary>
    /// Makes the rail solid when the downward ray from the hero hits it, without attaching him.
    /// </summary>
    public void DoTrick()
    {
        if (hero)
        {

            LayerMask Mask = hero.GetComponent<Hero>().groundedMask;

            RaycastHit2D[] hits =
                Physics2D.RaycastAll(new Vector2(hero.transform.position.x,
                    hero.transform.position.y), -Vector2.up, Mathf.Infinity, Mask);

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform == transform)
                {
                    collidble = true;
                    return;
                }
            }


        }
        else
            return;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (hero)
            if (coll.transform == Hero.instance.transform ||
                coll.transform.parent == Hero.instance.transform)
            {
                if (Hero.instance.bRail)
                {
                    LayerMask Mask = hero.GetComponent<Hero>().groundedMask;

                    // The ray starts one unit above the hero, so a rail level with his feet is
                    // still found.
                    RaycastHit2D[] hits =
                        Physics2D.RaycastAll(new Vector2(hero.transform.position.x,
                            hero.transform.position.y + 1), -Vector2.up, Mathf.Infinity, Mask);


                    bool IsGrounded = false;

                    foreach (RaycastHit2D hit in hits)
                    {
                        if (hit.transform == transform)
                        {

                            IsGrounded = true;

                            Debug.Log("Check");
                            {
                                // For example, with the hero at y 5, a hit at y 2.5 (3.5 below
                                // 5.5) attaches him, while a hit at y 3.5 (1.5 below 5) does not.
                                if (Hero.instance.transform.position.y - hit.point.y > 2)
                                OnRail();
                            }
                        }


                    }
                    // If the rail is not below him at all, he is attached anyway.
                    if (!IsGrounded)
                    {
                        OnRail();
                    }

                }
            }
    }

    protected virtual void OnRail()
    {
        Debug.Log("OnRail");
        collidble = true;
        hero.GetComponent<Hero>().rail = this;

        if (HitSound)
            AudioSource.PlayClipAtPoint(HitSound, Hero.instance.transform.position);
    }

    public virtual void Jump()
    {
        Debug.Log("Jump");
        // GetDown already clears collidble, the hero's rail and the sparks emission; the lines
        // after it repeat those steps.
        GetDown();
        collidble = false;
        hero.GetComponent<Hero>().rail = null;

        if (sparks)
            sparks.particleSystem.enableEmission = false;
    }
}
