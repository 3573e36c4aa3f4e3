/*
 * Food for the pet: once its eating flag is set, it counts down TimeToEat seconds, then notifies
 * the pet and destroys itself.
 */
using UnityEngine;

public class Zubastik_pet_eatable : MonoBehaviour
{
    public float TimeToEat;
    [HideInInspector]
    public bool eating;
    float timer;

    void Start()
    {
        timer = TimeToEat;
    }

    void Update()
    {
        if (eating)
        {
            timer -= Time.deltaTime;
            if (timer <= 0) Eated();
        } 
    }

    void Eated()
    {
       Zubastik_pet.instance.Eated();
       Destroy(gameObject);
    }
}
