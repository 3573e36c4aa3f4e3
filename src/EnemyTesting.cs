using UnityEngine;

/// <summary>
/// Holds an Enemy reference; its callbacks do nothing.
/// </summary>
public class EnemyTesting : MonoBehaviour {

	public Enemy enemy;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI () {
	}
}
