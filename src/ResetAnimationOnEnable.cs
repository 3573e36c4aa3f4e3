/*
 * Its OnEnable and Update bodies are empty, so it changes nothing.
 */
using UnityEngine;

public class ResetAnimationOnEnable : MonoBehaviour
{
    private void OnEnable()

    {

    }




    void Update()

    {




    }
}
