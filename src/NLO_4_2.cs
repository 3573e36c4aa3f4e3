/*
 * Moves the object leftward with a growing vertical drift and fires an energy-ball projectile
 * every rate seconds. When health reaches zero it explodes and notifies Battle_4_2.
 */
using UnityEngine;

public class NLO_4_2 : MonoBehaviour
{
    public float speed;
    public GameObject explosionEffect;
    public GameObject projectile;
    public float rate;
    float timer;
    public Vector2 dir;
    public float yOffset;
    public int health = 10;

    void Start()
    {
        // yOffset starts at one fiftieth of the vertical gap to the battle object; a gap of 10
        // gives 0.2.
        if (Battle_4_2.instance)
            yOffset = (Battle_4_2.instance.transform.position.y - transform.position.y) / 50;
    }

    void Update()
    {
        dir = -Vector3.right;
        // Grows yOffset by about 20% per second and keeps its sign, so the drift toward the battle
        // object's height speeds up.
        yOffset *= 1 + 0.2f * Time.deltaTime;
        dir.y = yOffset;
        transform.Translate(dir * speed * Time.deltaTime);
		
        timer -= Time.deltaTime;
        // timer starts at zero, so the first shot comes on the first frame.
        if (timer <= 0)
            Shoot();
    }

    void Shoot()
    {
        timer = rate;

        GameObject proj = (GameObject)Instantiate(projectile, transform.position, Quaternion.LookRotation(-Vector3.right));
        proj.GetComponent<Projectile_EnergyBall>().owner = gameObject;
    }

    void TakeDamageWorld(int dam)
    {
        health -= dam;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        if (explosionEffect)
        {
            Instantiate(explosionEffect, transform.position, transform.rotation);
        }

        Destroy(gameObject);
        Battle_4_2.instance.NLODie();
    }
}
