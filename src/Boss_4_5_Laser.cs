/*
 * Shrinks a LineRenderer's width linearly from width to zero over time seconds, when the object is
 * destroyed.
 */
using UnityEngine;

public class Boss_4_5_Laser : MonoBehaviour {

    private LineRenderer renderer;
    public float width;
    public float time;
    private float t;

    private void Start() {
        Object.Destroy(gameObject, time);
        renderer = GetComponent<LineRenderer>();
    }

    private void Update() {
        t += Time.deltaTime;
        // Example: width 2 and time 1 give a width of 1 at t 0.5.
        float nextWidth = width - width * (t / time);
        renderer.SetWidth(nextWidth, nextWidth);
    }
}
