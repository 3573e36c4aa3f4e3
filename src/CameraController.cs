/*
 * Follows the hero with a smoothed position while keeping the camera's own z. On top of that it
 * adds an offset, a directional offset mirrored by the hero's facing, and the summed offsets of
 * the active shakes. FixedUpdate eases the offset toward its target unless a custom offset is set,
 * then either follows the hero or holds lookPoint. DisableHeroFollowing and EnableHeroFollowing
 * switch between those two modes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform hero;
    public float speed = 10;
    public Vector3 offset;
    public bool customOffset = false;
    private Vector3 currOffset;
    public Vector3 lookPoint;
    public Vector3 directionalOffset;
    public bool lookAtPlayer = true;

    public Vector3[] effects;
    public List<CameraShakeEffect> shakes = new List<CameraShakeEffect>();

    void LookAt(Transform target)
    {
        Vector3 targetPos = transform.position;
        targetPos.x = target.position.x;
        targetPos.y = target.position.y;

        Vector3 totalOffset = targetPos + currOffset ;

        Vector3 realDirectionalOffset = directionalOffset;
        // The hero's x scale serves as a facing sign. With scale -1 and directionalOffset.x 3, the
        // camera leads 3 units to the left.
        realDirectionalOffset.x *= Hero.instance.transform.localScale.x;

        totalOffset += realDirectionalOffset;

        // Each call closes deltaTime*speed of the remaining gap. With a step of 0.02 and speed 10,
        // that is 20 percent per step.
        Vector3 lerpPos = Vector3.Lerp(transform.position, totalOffset, Time.deltaTime * speed);
        transform.position = lerpPos + ComputeShakes();

        lookPoint = targetPos;
    }

    public void LookAt(Vector2 p)
    {
        Vector3 pos = transform.position;
        pos.x = p.x;
        pos.y = p.y;
        // Unlike the Transform overload, this snaps into place without smoothing.
        transform.position = pos + currOffset + ComputeShakes();
    }

    void Awake()
    {
        lookPoint = this.transform.position;
    }

    void Start()
    {
        if (!hero)
        {
            if (Hero.instance)
                hero = Hero.instance.transform;
            else return;
        }
        if (lookAtPlayer)
            LookAt(hero.transform.position);
        else
            LookAt(transform.position);
    }

    Vector3 ComputeShakes()
    {
        Vector3 res = Vector3.zero;
        foreach (CameraShakeEffect effect in shakes)
            res += effect.offset;
        return res;
    }

    void FixedUpdate()
    {
        if (!customOffset)
        {
            // The offset moves toward its target at 50 units per second.
            currOffset = Vector3.MoveTowards(currOffset, offset, Time.deltaTime * 50);

        }

        if (hero && lookAtPlayer)
            LookAt(hero);

        if (!lookAtPlayer)
            LookAt(lookPoint);

        // Retries the hero lookup until a hero exists.
        if (!hero && Hero.instance)
            hero = Hero.instance.transform;

        AssignEffects();
    }

    void AssignEffects()
    {
        // Every effect vector is added on top of the placement at each step.
        foreach (Vector3 offset in effects)
            transform.position += offset;
    }


    public void DisableHeroFollowing()
    {
        lookAtPlayer = false;
        // Freezes the camera at its current spot so FixedUpdate keeps it there; LookAt adds the
        // offset back.
        lookPoint = transform.position - currOffset;
    }

    public void EnableHeroFollowing()
    {
        customOffset = false;
        lookAtPlayer = true;
    }

    public void SetOffset(Vector3 pos)
    {
        customOffset = true;
        currOffset = pos;

    }
    public Vector3 GetOffset()
    {
        return currOffset;
    }
}
