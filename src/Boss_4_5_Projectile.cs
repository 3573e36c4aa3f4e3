/*
 * Flies along dir in its local space and destroys itself on any trigger contact.
 */
using UnityEngine;

public class Boss_4_5_Projectile : MonoBehaviour 
{
    public float speed;
    public Vector3 dir;
    
	

	void Update () 
    {
        transform.Translate(dir * speed * Time.deltaTime); 
	}


    void OnTriggerEnter2D(Collider2D col)
    {
        Destroy(gameObject);
    }

}
