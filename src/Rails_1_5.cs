/*
 * Scrolls the texture of each child renderer horizontally at speed cycles per second, with offset
 * Time.time·speed mod 1. For example, at time 2.5 with speed 1 the offset is 0.5. Children are
 * collected once in Start, so any added later do not scroll.
 */
using UnityEngine;

public class Rails_1_5 : MonoBehaviour {

    public Transform[] rails;
    public float speed = 1;

	// Use this for initialization
	void Start () {

        rails = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
            rails[i] = transform.GetChild(i);

	}
	
	// Update is called once per frame
	void Update () 
    {
        foreach (Transform rail in rails)
        {
            Vector2 offset = new Vector2(Time.time * speed % 1, 0);
            rail.GetComponent<Renderer>().material.mainTextureOffset = offset;
        }
    }
}
