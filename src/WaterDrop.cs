/*
 * Moves a falling drop that speeds up each frame and checks its path for solid colliders. On a
 * hit, it removes itself and spawns an effect turned toward the surface normal.
 */
using UnityEngine;

public class WaterDrop : MonoBehaviour {
    public Vector3 speed = new Vector3(0, -10, 0);
    public float acceleration = 1;
    Vector3 currentSpeed;

    Vector3 lastPos;
    public LayerMask mask;
    public GameObject hitPrefab;
    public Vector3 rotateHitPrefab;

	// Use this for initialization
	void Start () {
        currentSpeed = speed;
        lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Acceleration adds along speed's direction; with speed (0,-10,0) and acceleration 1,
        // after one second currentSpeed is (0,-11,0).
        currentSpeed += speed.normalized * acceleration * Time.deltaTime;
        // Translate uses local space by default, so the drop's rotation affects its path.
        transform.Translate(currentSpeed * Time.deltaTime);

        float dist = Vector3.Distance(lastPos, transform.position);

        Vector2 dir = (Vector2)lastPos - (Vector2)transform.position;
        // lastPos is set only in Start, so the cast runs from the spawn point to the current
        // position.
        RaycastHit2D[] hits = Physics2D.LinecastAll(lastPos, transform.position, mask);
        foreach (RaycastHit2D hit in hits)
        {
            // Trigger colliders are skipped; only solid ones end the drop.
            if (hit.collider != null && hit.collider.isTrigger == false)
            {
                Hit(hit.point, hit.normal);
            }
        }
	}

    void Hit(Vector3 point, Vector3 normal)
    {
        Destroy(gameObject);
        // LookRotation points the effect's forward axis along the normal, and rotateHitPrefab adds
        // an extra Euler rotation on top.
        GameObject eff = Instantiate(hitPrefab, point, Quaternion.LookRotation(normal)) as GameObject;
        eff.transform.Rotate(rotateHitPrefab);
    }
}
