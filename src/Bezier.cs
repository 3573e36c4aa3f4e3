using UnityEngine;

/// <summary>
/// Cubic Bezier curve from start to end; each handle is an offset from its own end point.
/// </summary>
public class Bezier {
	Vector3 p0, p1, p2, p3;

	public Bezier(Vector3 start, Vector3 startHandle, Vector3 endHandle, Vector3 end) {
		p0 = start;
		p1 = start + startHandle;
		p2 = end + endHandle;
		p3 = end;
	}

	/// <summary>
	/// The point at t, from start at 0 to end at 1.
	/// </summary>
	public Vector3 GetPointAtTime(float t) {
		float u = 1 - t;
		return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
	}
}
