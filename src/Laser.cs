/*
 * Each frame, casts a ray from this object and passes up to hits solid colliders to an attached
 * LaserDamage. The line ends at the EffectMask hit within currentLenght, and the hit effect moves
 * there. With no hit, the beam runs far out or grows by growLenght per second. The texture scrolls
 * and stretches with length. With DestroyOverTime, the width shrinks to zero over time before the
 * object is destroyed, and OnDestroy winds down the spawned effects.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
	public bool useX = true;
	private RaycastHit2D[] hit;
	private LineRenderer lineRenderer;
	public LayerMask mask;
	public GameObject hitEffect;
	private GameObject effectInstance;
	public float textureSpeed;
	public bool instantiateEffectUpdate;
	public float textureScale;
	public bool DestroyOverTime;
	public float time;
	private float startWidth;
	private float timer;
	public float width;
	public int hits = 1;
	private Ray2D ray;
	public Vector3 effectOffset;
	public LayerMask EffectMask;
	private float currentLenght;
	public float growLenght;
	public bool destroyEffect = true;
	public GameObject onDestroyEffect;
	public GameObject spawnPointEffect;
	private GameObject spawnEffect;
	// Use this for initialization
	void Start () {
		// The hit effect is created once, by whichever of Start or OnEnable runs first; with
		// instantiateEffectUpdate set, neither creates it.
		if(!instantiateEffectUpdate && !effectInstance && hitEffect)
		{
			effectInstance = Instantiate(hitEffect, transform.position, Quaternion.identity) as GameObject;
		}
		lineRenderer = GetComponent<LineRenderer>();
		timer = time;
		lineRenderer.SetWidth(width, width);
		if(spawnPointEffect)
		{
			spawnEffect = Instantiate(spawnPointEffect, transform.position, Quaternion.identity) as GameObject;
			spawnEffect.transform.parent = transform;
		}
	}

	void OnEnable()
	{
		if(!instantiateEffectUpdate && !effectInstance && hitEffect)
		{
			effectInstance = Instantiate(hitEffect, transform.position, Quaternion.identity) as GameObject;
		}
	}

	// Update is called once per frame
	void Update () {
		if(!lineRenderer)
		{
			return;
		}
		float distance = 0;
		// transform.forward is turned into a Vector2 here, keeping only its x and y; useX replaces
		// it with right.
		ray = new Ray2D(transform.position, transform.forward);
		if(useX)
		{
			ray = new Ray2D(transform.position, transform.right);
		}
		
		Debug.DrawLine(transform.position, ray.GetPoint(100));
		lineRenderer.SetPosition(0, transform.position);
		bool foundHit = false;
		int tempHits = 0;
		hit = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, mask);
		// growLenght 0 means an endless reach; otherwise the reach grows, so for example 20 per
		// second gives 10 units after half a second.
		if(growLenght == 0)
		{
			currentLenght = Mathf.Infinity;
		}
		else
		{
			currentLenght += growLenght * Time.deltaTime;
		}
		RaycastHit2D[] effHit = Physics2D.RaycastAll(ray.origin, ray.direction, currentLenght, EffectMask);
		foreach(RaycastHit2D h in hit)
		{
			// Trigger colliders are skipped and do not count toward hits.
			if(h.collider != null && !h.collider.isTrigger)
			{
				tempHits++;
				if(GetComponent<LaserDamage>())
				{
					GetComponent<LaserDamage>().Damage(h);
				}

				if(tempHits >= hits)
				{
					break;
				}
			}
		}

		tempHits = 0;
		
		foreach(RaycastHit2D h in effHit)
		{
			if(effectInstance)
			{
				effectInstance.transform.position = (Vector3)h.point + effectOffset;
				effectInstance.transform.rotation = Quaternion.LookRotation(h.normal);
			}
			// With hits above 1, each later hit overwrites the end point, so the line ends at the
			// last hit counted.
			lineRenderer.SetPosition(1, new Vector3(h.point.x,h.point.y, transform.position.z));
			distance = Vector2.Distance(h.point, transform.position);
			tempHits++;
			foundHit = true;
			if(tempHits >= hits)
			{
				break;
			}
		}

		// The no-hit branch needs foundHit, because without any effect hit the end point would
		// otherwise keep last frame's value.
		if(!foundHit)
		{
			if(growLenght == 0)
			{
				lineRenderer.SetPosition(1, ray.GetPoint(1000));
				if(effectInstance)
				{
					effectInstance.transform.position = transform.forward * 100;
				}
			}
			else
			{

				lineRenderer.SetPosition(1, ray.GetPoint(currentLenght));
				if(effectInstance)
				{
					effectInstance.transform.position = ray.GetPoint(currentLenght);
				}
			}
			
		}

		//Set texture scroll
		lineRenderer.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * textureSpeed, 0));
		// Tiling grows with beam length; for example, distance 20 and textureScale 5 give an x
		// scale of 10. distance stays 0 when nothing was hit.
		lineRenderer.renderer.materials[0].mainTextureScale = new Vector2(distance * textureScale / 10, lineRenderer.renderer.materials[0].mainTextureScale.y);

		if(!DestroyOverTime)
		{
			return;
		}
		timer -= Time.deltaTime;
		float widthScale;
		// widthScale falls from 1 to 0 as the timer runs down; for example, time 2 and timer 0.5
		// give 1 − 1.5/2 = 0.25.
		widthScale = 1-(time - timer)/time;
		lineRenderer.SetWidth(width * widthScale, width * widthScale);
		if(timer <= 0)
		{
			if(onDestroyEffect)
			{
				GameObject inst = Instantiate(onDestroyEffect, transform.position, Quaternion.identity) as GameObject;
			}
			Destroy(gameObject);
		}
	}

	public RaycastHit2D GetHitInfo(int i)
	{
		return hit[i];
	}

	void OnDestroy()
	{
		if(spawnEffect)
		{
			// Unparenting lets the spawn effect survive this object, so its particles can finish.
			spawnEffect.transform.parent = null;
			if(spawnEffect.GetComponent<ParticleSystemHelper>())
			{
				spawnEffect.GetComponent<ParticleSystemHelper>().StopEmmision();
			};
		}
		if(destroyEffect && effectInstance)
		{	
			if(effectInstance.GetComponent<ParticleSystemHelper>()){
				effectInstance.GetComponent<ParticleSystemHelper>().StopEmmision();
			};	
			if(effectInstance.audio){
				effectInstance.audio.Stop();
			}
			// The hit effect is removed 2 s later, after emission has been stopped.
			Destroy(effectInstance, 2.0f);
		}
		if(onDestroyEffect)
		{
			Destroy(spawnEffect, 3);
		}
	}
}
