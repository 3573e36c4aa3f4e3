using UnityEngine;

/// <summary>
/// Bootstrap scene that loads the scene at build index 1 right away.
/// </summary>
public class InitLevel : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        Application.LoadLevel(1);
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
