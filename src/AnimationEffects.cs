using UnityEngine;

public class AnimationEffects : MonoBehaviour {
	public GameObject effect;
	public bool destroy;
	public bool destroyParent;
	// Use this for initialization
	void Start () {
	
	}

	public void SpawnEffect()
	{
		Instantiate(effect,transform.position, Quaternion.identity);
		// destroyParent only counts when destroy is set.
		if(destroy)
		{
			Destroy(gameObject);
			if(destroyParent)
			{
				Destroy(transform.parent.gameObject);
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
