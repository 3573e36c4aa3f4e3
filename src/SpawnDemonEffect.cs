/*
 * On start, points the main camera's CameraController at demon and spawns the optional
 * specialEffect; OnDestroy removes that effect along with this object.
 */
using UnityEngine;

public class SpawnDemonEffect : MonoBehaviour
{
    public GameObject specialEffect;
    private GameObject effectInstance;
    public GameObject demon;
	void Start ()
	{
		SpawnEffect ();
	}

    void SpawnEffect()
    {
        Camera.main.GetComponent<CameraController>().hero = demon.transform;
        if(specialEffect)
        effectInstance = Instantiate(specialEffect) as GameObject;
    }
    void OnDestroy()
    {
        if(effectInstance)
        Destroy(effectInstance);
    }
	void Update () 
    {
	
	}
}
