/*
 * Counts the enemies that still exist each frame and, once none remain, sends DoBehaviour to a
 * target object and disables itself.
 */
using UnityEngine;

public class ArenaBlock : MonoBehaviour {

    public GameObject[] enemies;
    public GameObject obj;

	void Start () {
	}

    public int CheckEnemies() {
        int count = 0;
        for (int i = 0; i < enemies.Length; i++) {
            // Destroyed Unity objects compare equal to null, so killed enemies drop out of the
            // count, and an empty array counts zero on the first frame.
            if (enemies[i] != null) {
                count++;
            }
        }
        return count;
    }
	void Update () {
        if (CheckEnemies() == 0) {
            // Sent once: the block stops checking when it is clear.
            obj.transform.SendMessage("DoBehaviour");
            enabled = false;
        }
	}
}
