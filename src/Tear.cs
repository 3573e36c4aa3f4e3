/*
 * Makes a portal that shows a second camera's view. That camera renders into a RenderTexture drawn
 * on this object's material. Opening the tear shows that surface and the overlay, hides the cracks
 * and wakes the objects in underWorldObjects and specialObjs. Closing reverses this: colliders
 * become triggers, rigidbodies become kinematic and behaviours are disabled. Update measures the
 * hero's distance to set heroIn and to claim the hero's interactionObject within useDist. DoTrick
 * toggles the tear when usable.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tear : MonoBehaviour {

	public Hero hero;
	public bool heroIn;
	public bool animate;
	private float i = 0;

	/// <summary>
	/// Size of the render texture in pixels; the values are cut to int, so 2048.7 gives 2048.
	/// </summary>
	public Vector2 res = new Vector2(2048, 2048);
	public Vector2 offset;
	public float radius;
	public bool activateRB = true;

	public bool opened;

	private Vector3 startScale;

	private RenderTexture rTex;
	public Camera cam;

	public GameObject overlay;
	public GameObject cracks;

	public float useDist;
	public bool usable;
	public GameObject closeParticles;

	public List<GameObject> underWorldObjects = new List<GameObject>();

	[System.Serializable]
	public class SpecialObj{
		public GameObject obj;
		public bool disableGO;
		public bool disableRB;
		public bool disableColl;
		public bool disableRenderer;
	}

	public SpecialObj[] specialObjs;

	void Start () {
		startScale = transform.localScale;
		rTex = new RenderTexture((int)res.x, (int)res.y, 24);
		cam.targetTexture = rTex;
		renderer.material.SetTexture("_MainTex", rTex);
		// The tear starts closed, so listed objects are frozen from the first frame.
		DisableTear();

		if(closeParticles)
			closeParticles.GetComponent<ParticleSystem>().enableEmission = false;
	}

	void DisableTear(){
		renderer.enabled = false;
		overlay.SetActive(false);
		cracks.SetActive(true);
		DisableObjects();
		opened = false;
	}

	void Update () {

		if(hero == null)
			hero = Hero.instance;

		// While animate is set, ActivateTear runs every frame and keeps the tear open.
		if(animate)
			ActivateTear();

		if(Input.GetKeyDown(KeyCode.T))
			ActivateTear();

		if(hero == null)
			return;

		// Distances go through Vector2, so z is ignored; objects pushed to z 10 by AddObject are
		// still measured in the XY plane.
		if (Vector2.Distance (hero.transform.position, transform.position) <= radius)
		{
			heroIn = true;	
		} else {
			heroIn = false;
		}
			
		if (Vector2.Distance (Hero.instance.transform.position, transform.position) <= useDist)
		{
			Hero.instance.interactionObject = gameObject;
			if(closeParticles)
				closeParticles.GetComponent<ParticleSystem>().enableEmission = true;
		} else {
			if(closeParticles)
				closeParticles.GetComponent<ParticleSystem>().enableEmission = false;
			// Clears the hero's interaction only if it still points here, so another object's
			// claim is not erased.
			if (Hero.instance.interactionObject == gameObject)
				Hero.instance.interactionObject = null;
		}

	}

	void DoTrick(){
		if (!usable)
			return;

		if(!opened)
			ActivateTear();
		else 
			DisableTear();
	}

	public void ActivateTear(){
		renderer.enabled = true;
		overlay.SetActive(true);
		cracks.SetActive(false);
		EnableObjects();
		opened = true;
	}

	void DisableObjects(){

		if(underWorldObjects.Count > 0){

			foreach(GameObject u in underWorldObjects){

				// Only direct children are handled; deeper descendants keep their state.
				for(int i = 0; i < u.transform.childCount; i++){
					GameObject child = u.transform.GetChild(i).gameObject;
					if(child.collider2D)
						child.collider2D.isTrigger = true;
					if(child.rigidbody2D)
						child.rigidbody2D.isKinematic = true;
					MonoBehaviour[] mbs = child.GetComponents<MonoBehaviour>();
					foreach(MonoBehaviour mb in mbs)
						mb.enabled = false;
				}

				if(u.collider2D)
					u.collider2D.isTrigger = true;
				if(u.rigidbody2D)
					u.rigidbody2D.isKinematic = true;
				MonoBehaviour[] ymbs = u.GetComponents<MonoBehaviour>();
				foreach(MonoBehaviour mb in ymbs)
					mb.enabled = false;
			}
		}

		// Each flag picks what is switched off here and switched back on in EnableObjects; a set
		// flag expects that component to exist on obj.
		foreach(SpecialObj o in specialObjs){
			if(o.disableColl)
				o.obj.collider2D.enabled = false;
			if(o.disableGO)
				o.obj.SetActive(false);
			if(o.disableRB)
				o.obj.rigidbody2D.isKinematic = true;
			if(o.disableRenderer)
				o.obj.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	void EnableObjects(){

		if(underWorldObjects.Count > 0){

			foreach(GameObject u in underWorldObjects){

				for(int i = 0; i < u.transform.childCount; i++){
					GameObject child = u.transform.GetChild(i).gameObject;
					// With activateRB off, physics stays as triggers and kinematic while the
					// behaviours are still re-enabled.
					if(activateRB)
					{
						if(child.collider2D)
							child.collider2D.isTrigger = false;
						if(child.rigidbody2D)
							child.rigidbody2D.isKinematic = false;
					}
					MonoBehaviour[] mbs = child.GetComponents<MonoBehaviour>();
					foreach(MonoBehaviour mb in mbs)
						mb.enabled = true;
				}
				if(activateRB)
				{
					if(u.collider2D)
						u.collider2D.isTrigger = false;
					if(u.rigidbody2D)
						u.rigidbody2D.isKinematic = false;
				}
				MonoBehaviour[] ymbs = u.GetComponents<MonoBehaviour>();
				foreach(MonoBehaviour mb in ymbs)
					mb.enabled = true;
			}
		}

		foreach(SpecialObj o in specialObjs){
			if(o.disableColl)
				o.obj.collider2D.enabled = true;
			if(o.disableGO)
				o.obj.SetActive(true);
			if(o.disableRB)
				o.obj.rigidbody2D.isKinematic = false;
			if(o.disableRenderer)
				o.obj.GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		// Notifies the entering object, passing this tear; DontRequireReceiver lets objects
		// without an EnterTear method ignore it.
		col.SendMessage("EnterTear", this, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit2D(Collider2D col){
		col.SendMessage("ExitTear", this, SendMessageOptions.DontRequireReceiver);

	}

	public void DeleteObject(GameObject obj){
		underWorldObjects.Remove(obj);
		// Returns the object to layer 0 and z 0, the reverse of AddObject's layer 12 and z 10.
		obj.layer = 0;
		Vector3 pos = obj.transform.position;
		pos.z = 0;
		obj.transform.position = pos;
		Sort();
	}

	public void AddObject(GameObject obj){
		underWorldObjects.Add(obj);
		obj.layer = 12;
		Vector3 pos = obj.transform.position;
		pos.z = 10;
		obj.transform.position = pos;
		Sort();
	}

	/// <summary>
	/// Rebuilds the list in the same order with null or destroyed entries dropped; nothing is
	/// reordered.
	/// </summary>
	void Sort(){
		List<GameObject> list = new List<GameObject>();
		for(int i = 0; i < underWorldObjects.Count; i++){
			if(underWorldObjects[i] != null)
				list.Add(underWorldObjects[i]);
		}
		underWorldObjects = list;
	}

	/// <summary>
	/// Shows the radius (yellow) and useDist (green) circles in the editor for tuning.
	/// </summary>
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, radius);

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, useDist);
	}
}
