/*
 * Lets the hero turn a valve whose value, position, runs from 0 to 1 when clamped. While the hero
 * is within useRadius of a point offset OffsetZ from the valve, the valve becomes the hero's
 * interaction object. DoTrick then engages it: the hero is pulled onto that point and horizontal
 * input turns the value. When released and not blocked, the value drifts back toward 0. A wall
 * valve spins its sprite with the value, and the sound plays only while the value is changing.
 */
using UnityEngine;

public class Valve : MonoBehaviour
{
    public float position;
    public bool block;
    public float returnTime;
    public Hero hero;
    public bool clampPosition = true;
    public float useRadius;
    public float OffsetZ;
    public bool use;
    public float rotationSpeed;
    public bool wall;
    /// <summary>
    /// Use point in world space, refreshed each frame in Update and read by DoTrick.
    /// </summary>
    Vector3 pos;

    public GameObject sprite;

    /// <summary>
    /// Value from the previous frame, compared in Update to tell whether the valve is moving.
    /// </summary>
    float lastPos;

    void Start()
    {

        hero = GameObject.Find("Hero").GetComponent<Hero>();
        lastPos = position;
    }

    void Update()
    {
        if (hero)
        {
            // A wall valve offsets straight up in world space, so its point stays put while its
            // sprite rotates; other valves offset along their own up axis.
            if (!wall) pos = transform.position + transform.up*OffsetZ;
            else pos = transform.position + Vector3.up*OffsetZ;
            // Z is zeroed because pos is also written straight into the hero's position when
            // snapping.
            pos.z = 0;

            float dist = Vector2.Distance(hero.transform.position, pos);
            if (dist < useRadius)
            {
                hero.GetComponent<Hero>().interactionObject = gameObject;
            }

            // Leaving the radius drops the grip and releases the interaction slot for other
            // objects.
            if (hero.interactionObject == gameObject && dist > useRadius)
            {
                use = false;
                hero.interactionObject = null;
            }


            if (!block && !use)
            {
                // Unwinds at 1/returnTime per second; with returnTime 2, a fully opened valve
                // returns from 1 to 0 in 2 seconds.
                position -= Time.deltaTime / returnTime;
            }

            if (use)
            {
                Hero.instance.onSkate = true;
                position += hero.inputH * Time.deltaTime * rotationSpeed;

                // Farther than 0.5 from the point, the hero is pulled at speed 30; closer, he is
                // pinned exactly on it.
                if (dist > 0.5f)
                {
                    Vector2 dir = (Vector2)(pos - hero.transform.position);
                    hero.rigidbody2D.velocity = dir.normalized*30;
                }
                else {
                    hero.rigidbody2D.velocity = Vector2.zero;
                    hero.transform.position = pos;
                }
            }

            if (clampPosition) position = Mathf.Clamp(position, 0, 1);
            if (wall && sprite)
            {
                Vector3 angles = sprite.transform.eulerAngles;
                // One full turn per unit of value, so 0.5 rotates the sprite to -180 degrees.
                angles.z = -position*360;
                sprite.transform.eulerAngles = angles;
            }
        }

        if (audio)
        {
            audio.volume = Mathf.Abs(hero.inputH);
            // Sound starts when the value changed since last frame and stops once it holds still.
            if (lastPos != position && !audio.isPlaying)
            {
                audio.Play();
            }
            if (lastPos == position && audio.isPlaying)
            {
                audio.Stop();
            }
        }

        lastPos = position;
    }

    void DoTrick() {
        // Engages only if the hero is no more than half a unit below the use point.
        if (hero.transform.position.y + 0.5f > pos.y)
        {
            use = true;
        }
    }

    void DoJump() {
        if (use)
        {
            use = false;
            hero.interactionObject = null;
            // Letting go also gives the hero an upward impulse of his jumpforce.
            hero.rigidbody2D.AddForce(new Vector2(0, hero.jumpforce), ForceMode2D.Impulse);

        }
    }

    /// <summary>
    /// Recomputes the use point in the editor so the green sphere shows the real use radius.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (!wall) pos = transform.position + transform.up * OffsetZ;
        else pos = transform.position + Vector3.up * OffsetZ;
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(pos,useRadius);
    }
}
