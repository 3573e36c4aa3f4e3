/*
 * Runs the boss fight as an endless cycle of four coroutine phases on Boss_4_5_N.instance: each
 * phase issues commands between fixed waits, then PhaseFinished starts the next, and phase 4 leads
 * back to phase 1. It relies on the boss having set its instance in Awake, which runs before this
 * Start for objects loaded with the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_5_N_Behaviours : MonoBehaviour {

	void Start () {
        StartCoroutine(Phase1());
	}

    private IEnumerator Phase1() {
        Boss_4_5_N.instance.HandsUp();
        yield return new WaitForSeconds(2f);
        Boss_4_5_N.instance.PlaySound(2);
        yield return new WaitForSeconds(1f);
        Boss_4_5_N.instance.StartFire();
        yield return new WaitForSeconds(5f);
        PhaseFinished(1);
    }
    private IEnumerator Phase2() {
        Boss_4_5_N.instance.PlaySound(2);
        yield return new WaitForSeconds(1f);
        Boss_4_5_N.instance.StartPhase2(0);
        yield return new WaitForSeconds(3f);
        Boss_4_5_N.instance.PlaySound(2);
        yield return new WaitForSeconds(1f);
        Boss_4_5_N.instance.StartPhase2(1);
        yield return new WaitForSeconds(5f);
        PhaseFinished(2);
    }
    private IEnumerator Phase3() {
        Boss_4_5_N.instance.StartPhase3();
        yield return new WaitForSeconds(1f);
        // Phase 3 lasts a fixed 11 seconds, however long the boss's laser sweep takes.
        yield return new WaitForSeconds(10f);
        PhaseFinished(3);
    }
    private IEnumerator Phase4() {
        Boss_4_5_N.instance.Off();
        Boss_4_5_N.instance.SpawnDrons();
        // Polls every physics step until each spawned drone has reported its destruction.
        while (Boss_4_5_N.instance.phase4.dronsInsts.Count > 0) {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(15f);
        Boss_4_5_N.instance.On();
        yield return new WaitForSeconds(5f);
        PhaseFinished(4);
    }

    private void PhaseFinished(int id) {
        if (id == 1) {
            StartCoroutine(Phase2());
        }
        if (id == 2) {
            StartCoroutine(Phase3());
        }
        if (id == 3) {
            StartCoroutine(Phase4());
        }
        if (id == 4) {
            StartCoroutine(Phase1());
        }
    }

	void Update () {
	}
}
