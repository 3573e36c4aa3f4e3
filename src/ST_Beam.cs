/*
 * A timed beam attack: Invoke advances state once per second through NextState, and Update acts on
 * whichever state is current. State 0 locks the hero and lifts them toward a point height above
 * where this object started. State 1 shows and sizes the beam and its trigger, and state 2 gives
 * control back and destroys the beam. Enemies entering the trigger take damage.
 */
using UnityEngine;

public class ST_Beam : Special_Trick
{
    public float lenght;
    public float width;
    public float damage;
    public int state;
	private LineRenderer render;
	private BoxCollider2D beamCollider;
	
	private bool damageDone = false;
    private Vector3 startPos;
    public  float height;
	void Start () 
    {
		Invoke ("NextState", 1f);
		render = GetComponent<LineRenderer> ();
		beamCollider = GetComponent <BoxCollider2D>();
		render.enabled = false;
        
        // startPos is captured once, so the lift target stays fixed while the hero moves.
        startPos = transform.position;
	}
	
	void Update () 
    {

        if (state == 0)
        {
            hero.blockMovement = true;
            hero.rigidbody2D.isKinematic = true;
            hero.transform.position = Vector3.MoveTowards(hero.transform.position, startPos + Vector3.up * height, Time.deltaTime * 10f);
        }
		if(state == 1)
		{
			render.enabled = true;
			render.SetPosition(1, Vector3.right * lenght);
			render.SetWidth(width, width);
			
			Vector2 newSize = new Vector2(lenght,width);
			// Offsetting the box by half its length makes the collider run from this object's
			// origin to lenght along x, matching the end point set on the line; for example,
			// lenght 10 gives a box from x 0 to x 10.
			Vector2 newOffset = new Vector2(lenght / 2f,0);
			
			beamCollider.size = newSize;
			beamCollider.center = newOffset;
			
			// This runs every frame while state is 1, but only one NextState call is queued at a
			// time.
			if(!IsInvoking("NextState"))
				Invoke("NextState",1f);
		}
		if(state == 2)
		{
            hero.blockMovement = false;
            hero.rigidbody2D.isKinematic = false;
			Destroy(gameObject);
		}
	}
	void NextState()
	{
		state ++;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.transform.GetComponent<Enemy>())
		{
			// damage is truncated to int, so 12.7 deals 12.
			col.GetComponent<Enemy>().TakeDamage((int)damage, hero.gameObject);
		}
	}
}
