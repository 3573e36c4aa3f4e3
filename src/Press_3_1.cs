/*
 * Raises an object from its start position by offset and lowers it back, pausing waitTime at each
 * end. The up and down legs move at separate speeds. The rise plays upSound through the attached
 * AudioSource. Each arrival at the bottom plays downSound from a temporary object that copies this
 * object's SoundMod settings. The up flag and the countdown timer together decide which leg runs
 * on each frame.
 */
using UnityEngine;

public class Press_3_1 : MonoBehaviour {
    public AudioClip upSound;
    public float upSpeed;
    public AudioClip downSound;
    public float downSpeed;
    public float offset;
    /// <summary>
    /// Starts false, so the first active frame runs the down leg. The object is already at
    /// startPos, so that leg ends at once and flips the flag to up.
    /// </summary>
    private bool up;
    private Vector3 startPos;
    public float waitTime;
    private float timer;
    public bool useLocalSpace;

    // Use this for initialization
    void Start () {
        // Both aims are built from this position, so later moves of the object's parent do not
        // change where it travels.
        startPos = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

        timer -= Time.deltaTime;
        // While the timer is still positive the object stays where it is; that is the pause at
        // each end.
        if (timer <= 0)
        {

            if (up)
            {
                Vector3 aim;

                if (useLocalSpace)
                    aim = startPos + transform.up * offset;
                else
                    aim = startPos + Vector3.up * offset;

                if (upSound)
                {
                    // The clip is assigned on every frame of the rise, and the isPlaying test
                    // keeps the sound from restarting each frame.
                    audio.clip = upSound;
                    if (!audio.isPlaying)
                        audio.Play();
                }

                // For example, with upSpeed 2 at 0.02 s per frame the object moves 0.04 units per
                // frame. An offset of 3 then takes about 75 frames.
                transform.position = Vector3.MoveTowards(transform.position, aim, Time.deltaTime * upSpeed);
                if (Vector3.Distance(transform.position, aim) < 0.1f)
                {
                    up = !up;
                    timer = waitTime;
                    audio.Stop();
                }
            }
            else
            {
                Vector3 aim = startPos;

                transform.position = Vector3.MoveTowards(transform.position, aim, Time.deltaTime * downSpeed);
                if (Vector3.Distance(transform.position, aim) < 0.1f)
                {
                    if (downSound)
                    {
                        // The sound is played from its own object, which is destroyed after the
                        // clip length. This object must carry a SoundMod, whose range, infinite
                        // flag, type and volume are copied.
                        GameObject snd = new GameObject("Sound");
                        snd.transform.position = transform.position;
                        AudioSource src = snd.AddComponent<AudioSource>();
                        src.clip = downSound;
                        SoundMod smd = snd.AddComponent<SoundMod>();
                        smd.range = GetComponent<SoundMod>().range;
                        smd.infinite = GetComponent<SoundMod>().infinite;
                        smd.type = GetComponent<SoundMod>().type;
                        src.volume = GetComponent<SoundMod>().CalculateVolume();
                        src.Play();
                        Destroy(snd, src.clip.length);
                    }
                    up = !up;
                    timer = waitTime;
                }
            }
             
        }
	}
}
