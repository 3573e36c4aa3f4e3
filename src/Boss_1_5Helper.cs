/*
 * Forwards Step and StopLanding calls from its own object to the assigned Boss_1_5.
 */
using UnityEngine;

public class Boss_1_5Helper : MonoBehaviour {
    public Boss_1_5 boss;

    void Start() {

    }

    public void StopLanding() {
        boss.StopLanding();
    }

    public void Shoot() {
    }
    public void Step() {
        boss.Step();
    }
}
