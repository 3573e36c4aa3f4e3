using UnityEngine;

public class Env_WaterFall : MonoBehaviour {
	
	private Vector2 offset;
	public float speed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// The y offset is set from absolute time, so the scroll is continuous, not accumulated.
		offset = renderer.material.GetTextureOffset("_MainTex");
		offset.y = Time.time * speed;
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
