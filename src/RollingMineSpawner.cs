/*
 * Arms when the hero comes within checkDist. While he stays, it counts timeToExplode down and
 * wobbles harder the closer the countdown gets to zero. It then spawns count prefabs, each turned
 * by a random angle within ±angle and pushed along its up axis by initForce, and destroys itself.
 * Leaving the range pauses the countdown without resetting it.
 */
using UnityEngine;

public class RollingMineSpawner : MonoBehaviour {

    public float initForce;
    public float checkDist;
    public GameObject prefab;
    public int count;
    public float angle;

    public float shakePower;
    public float shakeSpeed;
    public float rotatePower;
    public float rotateSpeed;
    public float timeToExplode;
    float rotateTime;
    float shakeTime;
    Vector3 startRot;
    Vector3 startScale;

    float timer;

    public GameObject spawnEffect;

	// Use this for initialization
	void Start () 
    {
        timer = timeToExplode;
        startRot = transform.eulerAngles;
        startScale = transform.localScale;
	}
	
    public bool Check()
    {
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(transform.position, checkDist);
        foreach (Collider2D overlap in overlaps)
        {
            if (overlap.gameObject == Hero.instance.gameObject)
            {
                return true;
            }
        }

        return false;
    }

    void Spawn()
    {
        if (spawnEffect)
            Instantiate(spawnEffect, transform.position, transform.rotation);

        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;

            // The local angle hides the field; this.angle is the spread limit.
            float angle = Random.Range(-this.angle, this.angle);

            go.transform.Rotate(Vector3.forward * angle);

            // The impulse is applied only when the spawned prefab has a Rigidbody2D.
            if (go.rigidbody2D)
                go.rigidbody2D.AddForce(go.transform.up * initForce, ForceMode2D.Impulse);
        }

        Destroy(this.gameObject);

    }

	// Update is called once per frame
	void Update ()
    {
        // The check runs before this frame's decrement, so spawning happens on the frame after the
        // timer reaches zero.
        if (timer <= 0)
        Spawn();


        if (Check())
        {
            Shake();
            timer -= Time.deltaTime;
        }
	}

    void Shake()
    {
        rotateTime += Time.deltaTime * rotateSpeed;
        shakeTime += Time.deltaTime * shakeSpeed;
        // PingPong runs between 0 and twice the power. Subtracting the power centres it on zero.
        float offsetRot = Mathf.PingPong(rotateTime, rotatePower * 2);
        float offsetShake = Mathf.PingPong(shakeTime, shakePower * 2);

        // The factor works out to 1 − timer/timeToExplode. For example, with timeToExplode 2 and
        // timer 0.5 it is 0.75, so the wobble grows to full size at zero.
        offsetRot = (offsetRot - rotatePower) * (timeToExplode / timeToExplode - timer / timeToExplode);
        offsetShake = (offsetShake - shakePower) * (timeToExplode / timeToExplode - timer / timeToExplode);

        Vector3 rot = Vector3.forward * offsetRot;
        Vector3 scale = Vector3.one * offsetShake;

        // rot.x is NaN when the factor is NaN, as with timeToExplode 0. The rotation is then left
        // alone.
        if (!float.IsNaN(rot.x))
            transform.eulerAngles = startRot + rot;

       transform.localScale = startScale + scale;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, checkDist);
    }
}
