/*
 * Moves the assigned object to the world origin one second after start.
 */
using UnityEngine;

public class Console_Show : MonoBehaviour {
    public GameObject go;
	void Start ()
    {
        Invoke("ShowConsole", 1);
	}
    void ShowConsole()
    {
        go.transform.position = Vector3.zero;
    }
	void Update ()
    {
	}
}
