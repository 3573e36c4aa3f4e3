/*
 * Spell that, one second after it starts, fires five projectiles from the caster on consecutive
 * frames, fanning their directions across the space below it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_5_MeteorSpawn : Boss_4_5_spell {

    public GameObject laserPrefab;

    private void Start() {
        DoSpell();
    }
    protected override void DoSpell() {
        base.DoSpell();
        StartCoroutine(DoBarage(5));
    }

    private IEnumerator DoBarage(int count) {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < count; i++) {
            Vector3 spawnPos = transform.position;
            Vector3 dir = Vector3.down;
            // Precedence gives left + right*(i/count)*2, so x is -1 + 2i/count: with count 5 it
            // takes -1, -0.6, -0.2, 0.2 and 0.6, while y stays -1.
            dir += Vector3.left + Vector3.right * (i/((float)count) ) * 2f;
            SpawnMeteor(spawnPos, dir);
            yield return new WaitForEndOfFrame();
        }
    }
    private void SpawnMeteor(Vector3 pos, Vector3 dir) {
        GameObject inst = Instantiate(laserPrefab, pos, Quaternion.LookRotation(-Vector3.up)) as GameObject;
        inst.GetComponent<Boss_4_5_Projectile>().dir = dir;
    }
}
