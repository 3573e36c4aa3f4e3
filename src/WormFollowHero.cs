/*
 * Each frame snaps this object's x and y to the hero, keeping its z.
 */
using UnityEngine;

public class WormFollowHero : MonoBehaviour
{
    void Update()
    {
        float z = this.transform.position.z;

        transform.position = new Vector3(Hero.instance.transform.position.x, Hero.instance.transform.position.y, z);
    }
}
