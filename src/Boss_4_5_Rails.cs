/*
 * A rail that attaches an aura to the hero once the base rail logic has run. If the hero already
 * has a child, the first child is destroyed and replaced.
 */
using UnityEngine;


public class Boss_4_5_Rails : Rails
{
    public GameObject aura;

	protected override void Start () 
    {
        base.Start();
	}
	
	protected override void Update () 
    {
        base.Update();
	}

    protected override void OnRail()
    {
        base.OnRail();
        if (!aura)
            return;

        // Setting onRail below makes later calls return here instead of spawning another aura.
        if (onRail == true)
            return;

        if (Hero.instance.transform.childCount == 0)
        {
            SpawnAura();
        }
        else
        {
           Destroy(Hero.instance.transform.GetChild(0).gameObject);
            SpawnAura();
        }

        onRail = true;

    }

    void SpawnAura()
    {
        GameObject obj = Instantiate(aura, Hero.instance.transform.position, Quaternion.identity) as GameObject;
        obj.transform.parent = Hero.instance.transform;
    }

}
