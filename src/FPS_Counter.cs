using UnityEngine;

public class FPS_Counter : MonoBehaviour
{
	public float frameCount;
	public float dt;
	public float fps;
	public float updateRate = 4f;

	public FPS_Counter()
	{
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		frameCount++;
		dt += Time.deltaTime;
		if (dt > 1f / updateRate)
		{
			// Averaged over each 1/updateRate window: 15 frames over 0.26 s reads about 57.7.
			// Subtracting the window carries the overshoot into the next one.
			fps = frameCount / dt;
			frameCount = 0;
			dt -= 1f / updateRate;
		}
		GetComponent<UnityEngine.UI.Text>().text = string.Empty + fps + "  FPS";
	}
}
