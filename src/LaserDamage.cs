/*
 * Damages whatever a Laser ray hit, with one shared cooldown of rate seconds across all targets.
 */
using UnityEngine;

public class LaserDamage : MonoBehaviour {
    private Laser laser;
    public int damage;
    public bool oneTime;
    public float rate;
    private float timer;
    private GameObject lastObj;

	// Use this for initialization
	void Start () {
        laser = GetComponent<Laser>();
	}

    void Update()
    {
        timer -= Time.deltaTime;
    }

    /// <summary>
    /// With oneTime set, the last target is skipped until a different object is hit.
    /// </summary>
    public void Damage(RaycastHit2D hit)
    {
        if (timer <= 0f && hit.collider != null && hit.collider.gameObject != lastObj)
        {
            Hit(hit.collider.gameObject);
            if (oneTime) lastObj = hit.collider.gameObject;
        }
    }

    /// <summary>
    /// The hero, Enemy and TakeDamageWorld paths apply independently, so one object can be damaged
    /// more than once per hit.
    /// </summary>
    void Hit(GameObject go)
    {
        timer = rate;

        if (go.GetComponent<Hero>()) Hero.instance.TakeDamage(damage);

        if (go.GetComponent<Enemy>()) go.GetComponent<Enemy>().TakeDamage(damage, gameObject, false);

        go.SendMessage("TakeDamageWorld", damage, SendMessageOptions.DontRequireReceiver);
    }
}
