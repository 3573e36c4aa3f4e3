/*
 * Spell that, one second after it starts, spawns five meteors a second apart: the first aimed at
 * the hero's position, the rest at random horizontal offsets from the caster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_5_MeteorRain : Boss_4_5_spell {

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
            if (i == 0) {
                SpawnMeteor(Hero.instance.transform.position);
            } else {
                Vector3 spawnPos = transform.position;
                // Integer range, so offsets run from -30 to 29.
                spawnPos.x += Random.Range(-30, 30);
                SpawnMeteor(spawnPos);
            }
            yield return new WaitForSeconds(1f);
        }
    }
    private void SpawnMeteor(Vector3 pos) {
        GameObject inst = Instantiate(laserPrefab, pos, Quaternion.LookRotation(-Vector3.up)) as GameObject;
        // Moves the meteor back 20 units against its projectile direction, so its path then runs
        // through the chosen point.
        inst.transform.Translate(inst.GetComponent<Boss_4_5_Projectile>().dir * -20f, Space.World);
    }
}
