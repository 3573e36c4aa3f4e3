/*
 * A floor switch. While the hero is within useDist, it offers itself as the interaction object,
 * and DoTrick swaps its sprite and starts sliding the floor right. The slide closes the
 * transformator's gates and blocks hero movement until the floor has moved l units, then starts
 * the acid particles. The acid object switches on once the hero drops more than 30 units below the
 * button.
 */
using UnityEngine;
using System.Collections;

public class Button_1_3 : MonoBehaviour 
{
    public float useDist;
    public Sprite onSprite;
    public GameObject floor;
    public float l;
    Vector3 floorStartPos;
    public float speed;
    public Transformator_1_3 transformator;
    public ParticleSystem acidParticles1,acidParticles2;
    public GameObject acid;

    bool used = false;
	// Use this for initialization
    void Start()
    {
        floorStartPos = floor.transform.position;
        acidParticles1.enableEmission = false;
        acidParticles2.enableEmission = false;
        acid.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {        
        if (Vector2.Distance(Hero.instance.transform.position, transform.position) <= useDist)
            Hero.instance.interactionObject = this.gameObject;
        else if (Hero.instance.interactionObject == this.gameObject)
            Hero.instance.interactionObject = null;

        if (Hero.instance.transform.position.y < transform.position.y - 30)
        {
            acid.SetActive(true);
        }
	}

    void DoTrick()
    {
        GetComponent<SpriteRenderer>().sprite = onSprite;
        StartCoroutine("moveFloor");
        used = true;
    }

    IEnumerator moveFloor()
    {
        transformator.CloseGates();
        Hero.instance.blockMovement = true;
        while (floor.transform.position.x < floorStartPos.x + l)
        {
             // Moves speed units per step, so the speed per second depends on frame-length waits.
             // The last step can pass the target by up to speed.
             floor.transform.position += Vector3.right * speed;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        acidParticles1.enableEmission = true;
        acidParticles2.enableEmission = true;

        Hero.instance.blockMovement = false;
    }


}
