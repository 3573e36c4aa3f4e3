using UnityEngine;

public class CameraShakeEffect : MonoBehaviour{
	public float time = 0;
	public float power = 0;
	public float speed = 0;
	float t;
	public Vector3 offset;
	public Vector2 Dir;
	Vector3 generatedOffset;
	public bool infinite;
	void Start ()
	{
		// Registers with the main camera's controller, which reads the offset; a scene without a
		// CameraController on the main camera throws here.
		Camera.main.GetComponent<CameraController>().shakes.Add(this);
	}

	void Update ()
	{
		t += Time.deltaTime;
		// Step size shrinks linearly to zero as t reaches time, so the shake eases out; an infinite
		// shake keeps its full step. A finite shake's time must be non-zero or this divides by zero.
		offset = Vector3.MoveTowards(offset,generatedOffset,Time.deltaTime * speed * (infinite ? 1 : (time - t) / time));
		if(Vector3.Distance(offset,generatedOffset) < 0.05f)
		{
			generatedOffset = GenerateOffset();
		}
		if(t >= time)
		{
			if(!infinite)
			{
				if(Camera.main && Camera.main.GetComponent<CameraController>())
				{
					Camera.main.GetComponent<CameraController>().shakes.Remove(this);
				}
				
				Destroy(gameObject);
			}
			
		}
	}

	Vector3 GenerateOffset()
	{
		Vector3 newOffset = Vector3.zero;
		
		if(!infinite)
		{
			// Amplitude also fades, e.g. power 2 at t = 0.5 of time 1 gives a radius of 1.
			newOffset = Random.insideUnitSphere * power * ((time - t) / time);
		}else{
			newOffset = Random.insideUnitSphere * power;
		}
		
		// Shake stays in the screen plane; Dir scales each axis, so 0 disables that axis.
		newOffset.z = 0;
		newOffset.x *= Dir.x;
		newOffset.y *= Dir.y;
		return newOffset;
	}

}
