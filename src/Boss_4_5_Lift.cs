/*
 * Moves a lift through its waypoints and holds it at each one until that point's enemies are gone.
 * DoBehaviour starts the chain and can be reached by a SendMessage such as the one ArenaBlock
 * sends. Each MoveToPoint coroutine moves to its point, activates the point's enemies, waits until
 * all are destroyed, pauses two seconds, then starts the coroutine for the next index, stopping
 * after the last waypoint.
 */
using UnityEngine;
using System.Collections;

public class Boss_4_5_Lift : MonoBehaviour {

    [System.Serializable]
    public class WayPoint {
        public Transform point;
        public GameObject[] enemies;
        public bool enemiesInChild;

        public int CheckEnemies() {
            int alive = 0;
            for (int c = 0; c < enemies.Length; c++) {
                if (enemies[c] != null) {
                    alive++;
                }
            }
            return alive;
        }
        public void EnableEnemies() {
            for (int i = 0; i < enemies.Length; i++) {
                if (enemies[i]) {
                    enemies[i].SetActive(true);
                }
            }
        }
        public void EnableEnemiesChild() {
            // Replaces any inspector list with every child of the point, so CheckEnemies then
            // tracks those children.
            enemies = new GameObject[point.childCount];
            for (int i = 0; i < enemies.Length;i++ ) {
                enemies[i] = point.GetChild(i).gameObject;
                enemies[i].SetActive(true);
            }
        }
    }

    public float speed;
    public int currentPoint;
    public WayPoint[] waypoints;

    private bool canMoveNext;
    private bool active;

	void Start () {
	}
    private void DoBehaviour() {
        StartCoroutine(MoveToPoint(waypoints[currentPoint]));
    }
    private IEnumerator MoveToPoint(WayPoint point) {
        // MoveTowards lands exactly on the target once it is within one step, so this exact
        // comparison does end.
        while (transform.position != point.point.position) {
            transform.position = Vector3.MoveTowards(transform.position, point.point.position, Time.deltaTime*speed);
            yield return new WaitForEndOfFrame();
        }
        if (point.enemiesInChild) {
            point.EnableEnemiesChild();
        } else {
            point.EnableEnemies();
        }
        
        // An enemy that is only deactivated still counts as alive; only destroyed ones let the
        // lift move on.
        while (point.CheckEnemies() > 0) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(2f);
        currentPoint ++;
        if (currentPoint < waypoints.Length) {
            StartCoroutine(MoveToPoint(waypoints[currentPoint]));
        }
    }

	void Update () {
	}
}
