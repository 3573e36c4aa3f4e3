/*
 * Creates a square 2048 by 2048 render texture with a 32-bit depth buffer. It assigns the texture
 * to every direct child that has a renderer and points cam at it, with the aspect forced to 1 to
 * match.
 */
using UnityEngine;

public class Tear_Overlay : MonoBehaviour {


	public Camera cam;
	RenderTexture tex;

	void Start () {

		cam.aspect = 1.0f;

		tex = new RenderTexture (2048, 2048, 32);

		for(int i = 0; i < transform.childCount; i++){
			if(transform.GetChild(i).renderer)
				transform.GetChild(i).renderer.material.mainTexture = tex;
		}

		cam.targetTexture = tex;
	}

	void Update () {
	
	}
}
