using UnityEngine;

/// <summary>
/// Carries this object with the ground below it by applying the ground's per-frame displacement.
/// </summary>
public class GroundTransfomation : MonoBehaviour
{
	public GameObject ground;

	private Vector3 groundVelocity;

	private Vector3 groundLastPos;

	public float dist;
	public LayerMask mask;

	public bool translate = true;


	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		Grounded ();
		if (ground) {
			// Displacement since last frame, e.g. ground moving from x 4 to 4.5 shifts this object
			// by 0.5.
			groundVelocity = ground.transform.position - groundLastPos;
			if(translate)
			{
			transform.Translate(groundVelocity);
			}
			groundLastPos = ground.transform.position;
		}
	}

	/// <summary>
	/// The first non-trigger hit within dist becomes the ground, and its position the reference point
	/// when the ground changes; with no hit there is no ground.
	/// </summary>
	public bool  Grounded ()
	{
		RaycastHit2D[] hits= Physics2D.RaycastAll (transform.position, -Vector3.up, dist, mask);
		for (int i = 0; i < hits.Length; i++) {
			if (!hits [i].collider.isTrigger) {
				if (ground != hits [i].transform.gameObject) {
					groundLastPos = hits [i].transform.position;		
				}
				ground = hits[i].transform.gameObject;
				return true;
				
			}
		}
		ground = null;
		return false;
	}
}
