/*
 * Spell that, one second after it starts, spawns five lasers a second apart at the caster's
 * height: the first under the hero, the rest at random horizontal offsets from the caster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_5_LaserRain : Boss_4_5_spell {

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
        for (int i = 0; i < count;i++ ) {
            if (i == 0) {
                SpawnLaser(Hero.instance.transform.position);
            } else {
                Vector3 spawnPos = transform.position;
                // Integer Random.Range excludes its maximum, so offsets run from -30 to 29.
                spawnPos.x += Random.Range(-30, 30);
                SpawnLaser(spawnPos);
            }
            yield return new WaitForSeconds(1f);
        }
    }
    private void SpawnLaser(Vector3 pos) {
        Vector3 spawnPos = pos;
        spawnPos.y = transform.position.y;
        // LookRotation(-Vector3.up) points the laser's forward axis straight down, and the 90
        // degree roll about its own forward axis then sets its facing around that axis.
        GameObject inst = Instantiate(laserPrefab, spawnPos, Quaternion.LookRotation(-Vector3.up)) as GameObject;
        inst.transform.Rotate(Vector3.forward*90f);
    }
}
