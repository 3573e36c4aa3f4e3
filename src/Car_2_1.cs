/*
 * Bobs an object up and down around its starting local position, while a looping coroutine drifts
 * it sideways toward random horizontal targets. After MoveDown is called, the bobbing stops and
 * the object slides down and to the left, playing an optional sound.
 */
using UnityEngine;
using System.Collections;

public class Car_2_1 : MonoBehaviour {
	public float speedHorizontal;
	public float powerHorizontal;

	public float speedVertical;
	public float powerVertical;
	Vector3 startPos;
	public bool moveDown;
	public float moveDownSpeed;

	Vector3 offset;
    public AudioClip tearsSound;
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
		StartCoroutine("Moving");
	}
	
	// Update is called once per frame
    void Update()
    {
        if (!moveDown)
        {
            Vector3 pos = startPos;
            // PingPong keeps the lift between 0 and powerVertical; e.g. speedVertical 2 at time 3
            // gives 6, which ping-pongs to 0 with powerVertical 1.
            pos.y += Mathf.PingPong(Time.time * speedVertical, powerVertical);
            // offset is driven by Moving, so the vertical bob and the horizontal drift combine
            // here.
            transform.localPosition = pos + offset;
        }
        
    }
    IEnumerator Hit()
    {
        if (audio && tearsSound)
        {
            audio.clip = tearsSound;
            audio.Play();
        }
        // Roughly a thousand frames of sliding, each step scaled by frame time.
        for(int i = 0;i < 1000; i ++)
        {
            transform.Translate(-Vector3.up * moveDownSpeed * Time.deltaTime);
            transform.Translate(-Vector3.right * moveDownSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator Moving()
    {
        // The target is a random point on the x axis within plus or minus powerHorizontal of the
        // start.
        Vector3 targetPos = Vector3.right * powerHorizontal * Random.Range(-1f,1f);
        while (offset != targetPos)
        {
            offset = Vector3.MoveTowards(offset, targetPos, Time.deltaTime * speedHorizontal);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);
        // Each pass starts the next one after a 0.1 s pause, so the drifting never ends on its
        // own.
        StartCoroutine("Moving");
    }
    public void MoveDown()
    {
        // Clearing the flag first stops Update from overwriting Hit's translations.
        moveDown = true;
        StartCoroutine("Hit");
    }
    
    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.transform == Hero.instance.transform)
        {
            if (Hero.instance.transform.position.x > transform.position.x)
            {
            }
        }
    }
    
}
