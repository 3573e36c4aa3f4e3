/*
 * Splits the view into two layers for a special trick. It clones the main camera as a foreground
 * camera that draws only the foreMask layers and clears depth only, so it paints over backCam. It
 * disables the original main camera and applies the volume and pitch modifiers to every SoundMod.
 * Disable undoes this: it destroys the clone, re-enables the main camera, destroys this object and
 * restores the sounds. Update keeps the clone and backCam on the original camera's position.
 */
using UnityEngine;

public class SpecialTrickEffect : MonoBehaviour {

	public LayerMask foreMask;
	public Camera backCam;
	private Camera foreCam;
	private Camera  main;

	public SoundMod[] mods;

	public float volumeMod = 0.5f;
	public float pitchMod = 0.7f;

	void Start(){
		Init();
	}

	private void Init()
	{
		backCam.enabled = false;
		main = Camera.main;
		// The clone copies every component of the main camera, so any CameraController on it is
		// switched off to stop it moving the camera by itself.
		GameObject foreGO = Instantiate(Camera.main.gameObject, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
		foreCam = foreGO.camera;

		backCam.transform.parent = transform;
		foreCam.transform.parent = transform;

		if(foreCam.GetComponent<CameraController>())
			foreCam.GetComponent<CameraController>().enabled = false;

		foreCam.cullingMask = foreMask;
		backCam.transform.position = foreCam.transform.position;
		backCam.enabled = true;
		foreCam.clearFlags = CameraClearFlags.Depth;
		// Turns off the clone's AudioListener; the disabled original camera's listener component
		// stays enabled.
		foreCam.GetComponent<AudioListener>().enabled = false;
		
		Camera.main.enabled = false;

		mods = FindObjectsOfType<SoundMod>();
		foreach(SoundMod mod in mods){
			mod.SetMod(volumeMod, pitchMod);
		}

		// Matches backCam's orthographic size to the foreground camera so both layers line up.
		backCam.orthographicSize = foreCam.orthographicSize;
	}

	public void OnDestroy(){
		Disable();
	}

	public void Disable()
	{
		backCam.enabled = false;
		if(foreCam){
			Destroy(foreCam.gameObject);
		}
		if(main)
			main.enabled = true;

		Destroy(gameObject);

		mods = FindObjectsOfType<SoundMod>();
		foreach(SoundMod mod in mods){
			mod.Restore();
		}
	}

	void Update()
	{
		if(foreCam){
			// Copies the original camera's position to the clone each frame, then to backCam when
			// it still exists.
			foreCam.transform.position = main.transform.position;
			if(backCam)
				backCam.transform.position = foreCam.transform.position;
		}
	}
	

}
