/*
 * Each frame it looks for connection objects within radius. A connection whose type matches this
 * zone is connected, then destroyed and linked to the zone by a line effect. A connection of
 * another type destroys both itself and this zone, and the boss is notified. The red gizmo shows
 * the search radius in the editor.
 */
using UnityEngine;

public class Boss_4_5_n_ElectricZones : MonoBehaviour {
    public float radius;
    public int type;
    public Effect_Line effect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        Collider2D[] inRange = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D other in inRange)
        {
            if (other.GetComponent<Boss_4_5_N_Connection>())
            {
                if(other.GetComponent<Boss_4_5_N_Connection>().type == type)
                {
                    Connected(other.GetComponent<Boss_4_5_N_Connection>());
                }
                else
                {
                    KillZones(other.gameObject);
                }
            }
        }
	}


    void KillZones(GameObject other)
    {
        Boss_4_5_N.instance.OnZoneKilled();
        Destroy(this.gameObject);
        Destroy(other);
    }
    
    void KillAura(GameObject other)
    {
        Destroy(other);
    }
    void Connected(Boss_4_5_N_Connection connection)
    {
        connection.Connect();

        KillAura(connection.gameObject);

        SpawnEffects(connection.transform.position);
    }

    void SpawnEffects(Vector3 to)
    {
        GameObject obj = Instantiate(effect.gameObject, transform.position, transform.rotation) as GameObject;
        // The target position is read in the same frame as the connection's Destroy call, which
        // Unity delays until the end of the frame.
        obj.GetComponent<Effect_Line>().SetPositions(transform.position, to);
    }



    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
