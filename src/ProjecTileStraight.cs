using UnityEngine;

/// <summary>
/// Moves along its local forward axis and checks the path covered each frame with a raycast, so
/// fast shots do not pass through thin colliders.
/// </summary>
public class ProjecTileStraight : MonoBehaviour
{
    public float speed;
    public Vector3 lastPos;

    public bool collidble;
    public GameObject owner;

    // Use this for initialization
    void Start()
    {
        collidble = true;
        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        transform.Translate(0, 0, speed * Time.deltaTime);
        // Points from the old position to the new one, along this frame's path.
        Vector2 direction = transform.position - lastPos;
        float distance = Vector3.Distance(lastPos, transform.position);

        if (collidble)
        {
            RaycastHit2D hit = Physics2D.Raycast(lastPos, direction, distance);

            // The owner must be assigned, or this line throws on the first hit.
            if (hit.collider != null && hit.collider.transform != owner.transform)
            {
                if (hit.collider.GetComponent<Hero>())
                    hit.collider.GetComponent<Hero>().TakeDamage(1);

                if (hit.collider.GetComponent<Enemy>())
                    hit.collider.GetComponent<Enemy>().TakeDamage(1,owner,false);
                Destroy(gameObject);
            }
        }

        lastPos = transform.position;
    }
}
