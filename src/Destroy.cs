/*
 * Removes its game object lifetime seconds after it wakes.
 */
using UnityEngine;

public class Destroy : MonoBehaviour 
{
  public float lifetime = 2;
  void Awake()
  {
    Destroy(this.gameObject, lifetime);
  }
}
