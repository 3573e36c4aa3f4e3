/*
 * Drives an on-rails skate level. The Hero component is disabled and its body made kinematic, and
 * each frame the hero is placed at a route point following the waypoints, plus a lane offset from
 * Vertical input and a jump arc. Two trucks move with the route. The second switches between two
 * height offsets on a timer and carries objects spawned at intervals. Obstacles in the scene stop
 * the hero for two seconds when it enters a box around them. All of this runs from Update through
 * DoLevelLogic.
 */
using UnityEngine;
using System.Collections;

public class LevelControl_2_1 : MonoBehaviour {
    public Transform[] waypoints;
    public Obstacle[] obstacles;
    public float speed;
    public GameObject truck;
    public GameObject truck2;
    /// <summary>
    /// Route point moving toward the current waypoint, one unit up, at curSpeed; its z is
    /// overwritten with the lane offset each frame.
    /// </summary>
    private Vector3 currentPos;
    /// <summary>
    /// Only y changes: the lane offset, clamped to plus or minus trackWidth.
    /// </summary>
    private Vector3 playerOffset;
    public int curPoint;
    private float curSpeed;
    public float acceleration;

    /// <summary>
    /// Cooldown after an obstacle stop; obstacles are checked only once it reaches 0.
    /// </summary>
    private float timer;

    public float jumpoffset;

    private bool jump;
    public float jumpHeight;

    public float trackWidth;

    private Vector3 truckPos;
    public float truck2Offset;
    public bool truck2OnLeft;
    private float truck2UpOffset;
    public float truck2ChangeLineRate;
    private float truck2ChangeLineTimer;

    public GameObject[] truck2Objects;
    public float truck2spawnRate;
    private float truck2spawnTimer;
    public Transform spawnPoint;

	// Use this for initialization
	void Start () {
        StartCoroutine("setVars");

        obstacles = FindObjectsOfType(typeof(Obstacle)) as Obstacle[];
        truckPos = truck.transform.position;
        currentPos = waypoints[curPoint].position;
        truck2ChangeLineTimer = truck2ChangeLineRate;
	}

    /// <summary>
    /// Sets skate mode, then after another short wait disables the Hero component and makes its
    /// body kinematic, so physics no longer moves it and only DoLevelLogic places it.
    /// </summary>
    private IEnumerator setVars()
    {
        yield return new WaitForSeconds(0.02f);
        Hero.instance.onSkate = true;
        yield return new WaitForSeconds(0.02f);
        Hero.instance.enabled = false;
        Hero.instance.rigidbody2D.isKinematic = true;
        Hero.instance.GetComponent<Animator>().SetBool("Grounded", true);
    }

    /// <summary>
    /// i runs from 0 to 2 at jumpHeight per second, and PingPong peaks at jumpHeight when i is 1.
    /// For example, jumpHeight 2 gives a one-second jump peaking at 2 units. With jumpHeight 0, i
    /// never grows and the loop never ends.
    /// </summary>
    private IEnumerator Jump()
    {
        Hero.instance.GetComponent<Animator>().SetBool("Grounded", false);
        Hero.instance.GetComponent<Animator>().SetBool("Jump", true);

        jump = true;

        float i = 0;

        while (i < 2)
        {
            jumpoffset = Mathf.PingPong(i * jumpHeight, jumpHeight);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime * jumpHeight;
        }

        jump = false;

        Hero.instance.GetComponent<Animator>().SetBool("Jump", false);
        Hero.instance.GetComponent<Animator>().SetBool("Grounded", true);
    }
	
	// Update is called once per frame
	void Update () {
        DoLevelLogic();
	}

    private void DoLevelLogic()
    {
        truck2ChangeLineTimer -= Time.deltaTime;
        truck2spawnTimer -= Time.deltaTime;
        timer -= Time.deltaTime;

        // After an obstacle stop, speed 10 with acceleration 5 takes two seconds to recover; the
        // accelerate animation plays until then.
        curSpeed = Mathf.MoveTowards(curSpeed, speed, Time.deltaTime * acceleration);

        if (curSpeed < speed) Hero.instance.GetComponent<Animator>().SetBool("accelerate", true);
        else Hero.instance.GetComponent<Animator>().SetBool("accelerate", false);

        currentPos = Vector2.MoveTowards(currentPos, (Vector2)waypoints[curPoint].position + Vector2.up, curSpeed * Time.deltaTime);

        // The truck uses full speed rather than curSpeed, so it pulls ahead while the hero
        // recovers; its y eases toward 5 units above the hero.
        truckPos = Vector2.MoveTowards(truckPos, (Vector2)waypoints[curPoint].position + Vector2.up, speed * Time.deltaTime);
        truckPos.y = Mathf.Lerp(truckPos.y, Hero.instance.transform.position.y + 5, Time.deltaTime * 2);

        truck.transform.position = truckPos;

        if (truck2ChangeLineTimer <= 0)
        {
            truck2OnLeft = !truck2OnLeft;
            truck2ChangeLineTimer = truck2ChangeLineRate;
        }

        // Lerping by Time.deltaTime eases toward 1.5 or -2.5 without reaching either exactly.
        if (truck2OnLeft) truck2UpOffset = Mathf.Lerp(truck2UpOffset, 1.5f, Time.deltaTime);
        else truck2UpOffset = Mathf.Lerp(truck2UpOffset, -2.5f, Time.deltaTime);

        truck2.transform.position = currentPos + truck2Offset * Vector3.right + Vector3.up * (5 + truck2UpOffset);

        // The hero's z ends up equal to the lane offset, which is also added to its y.
        currentPos.z = playerOffset.y;
        Hero.instance.transform.position = currentPos + playerOffset + Vector3.up * jumpoffset;
        // Read after positioning, so the input shows on the next frame.
        playerOffset.y += Input.GetAxis("Vertical") * Time.deltaTime * 10;
        playerOffset.y = Mathf.Clamp(playerOffset.y, -trackWidth, trackWidth);

        // The jump flag blocks restarts until the arc ends.
        if (Input.GetKey(KeyCode.Space) && !jump) StartCoroutine("Jump");

        if (truck2spawnTimer <= 0)
        {
            truck2spawnTimer = truck2spawnRate;

            // Parenting keeps each spawned object moving with truck2 until it is destroyed after
            // ten seconds; the refresh below adds it to the obstacle list.
            GameObject _spawned = Instantiate(truck2Objects[Random.Range(0, truck2Objects.Length)], spawnPoint.position, Quaternion.identity) as GameObject;
            Destroy(_spawned, 10f);
            _spawned.transform.parent = truck2.transform;

            obstacles = FindObjectsOfType(typeof(Obstacle)) as Obstacle[];
        }

        // Advances within one unit of the waypoint, up to the last one.
        if (curPoint < waypoints.Length - 1 && Hero.instance.transform.position.x - waypoints[curPoint].position.x > -1) NextWaypoint();

        // The stop box spans plus or minus 1 in x, and lenght around y plus offset. For example,
        // an obstacle at (10,3) with lenght 1 and offset 0 catches the hero strictly between x 9
        // and 11 and y 2 and 4.
        if (timer <= 0)
        {
            obstacles = FindObjectsOfType(typeof(Obstacle)) as Obstacle[];

            foreach (Obstacle _obstacle in obstacles)
            {
                if (_obstacle.transform.position.x - Hero.instance.transform.position.x > -1)
                {
                    if (_obstacle.transform.position.x - Hero.instance.transform.position.x < 1)
                    {
                        if (Hero.instance.transform.position.y < _obstacle.transform.position.y + _obstacle.lenght + _obstacle.offset)
                        {
                            if (Hero.instance.transform.position.y > _obstacle.transform.position.y - _obstacle.lenght + _obstacle.offset)
                            {
                                curSpeed = 0;
                                timer = 2;
                            }
                        }
                    }
                }
            }
        }
    }

    void NextWaypoint()
    {
        curPoint++;
    }
}
