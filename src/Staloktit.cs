/*
 * Runs a falling hazard through three states. DoBehaviour starts breaking, and Update then shakes
 * the object around its start position for breakTime seconds. It then falls at fallSpeed until a
 * short downward raycast against mask finds a non-trigger collider, which destroys it along with
 * spawning the optional hit effect. While falling, it damages the hero at most once.
 */
using UnityEngine;

public class Staloktit : MonoBehaviour {

    public enum States{
        idle,
        breaking,
        breaked
    }
    public float shakePower;
    private float timer;
    private Vector3 startPos;
    public float breakTime;

    public States state;

    public float fallSpeed;

    public int damage;

    public LayerMask mask;

    public GameObject hitEffect;

    private bool damaged;

    // Use this for initialization
    void Start () {
        startPos = transform.position;
    }

    public void DoBehaviour() {
        state = States.breaking;
    }
	// Update is called once per frame
	void Update () {
        if (state == States.breaking) {
            timer += Time.deltaTime;
            // This reduces to timer * shakePower, so the shake grows linearly; for example,
            // shakePower 0.2 after 0.5 seconds gives 0.1.
            float power = (breakTime * timer) / breakTime * shakePower;
            Shake(power);
            if (timer >= breakTime) 
                state = States.breaked;
            
        }
        else if (state == States.breaked) {
            transform.Translate(-Vector3.up * fallSpeed * Time.deltaTime, Space.World);
            // The ray is 1 unit long, straight down from the center. Trigger colliders are
            // skipped, so only a solid collider ends the fall.
            RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, -Vector3.up, 1, mask);
            for (int i = 0; i < hit.Length; i++) {
                if (!hit[i].collider.isTrigger) {
                    if (hitEffect)
                        Instantiate(hitEffect, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                    break;
                }
            }
        }
	}
    void OnTriggerEnter2D(Collider2D col) {
        if (state == States.breaked) {
            // damaged ensures a falling object hurts the hero only once, even if the hero
            // re-enters the trigger.
            if (damaged) return;
            if (col.gameObject == Hero.instance.gameObject) {
                Hero.instance.TakeDamage(damage);
                damaged = true;
            }
        }
    }
    void Shake(float power) {
        transform.position = startPos + (Vector3)Random.insideUnitCircle * power;
    }
}
