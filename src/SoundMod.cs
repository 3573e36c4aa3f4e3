/*
 * Sets an AudioSource's volume every frame from three things: distance to the main camera, a
 * temporary modifier and AudioManager's SFX volume. Awake picks the source, records its starting
 * volume and pitch, and mutes it until Start applies the first volume. With no source, the
 * component disables itself. SetMod and Restore change the pitch at once and the volume factor on
 * the next calculation.
 */
using UnityEngine;

public class SoundMod : MonoBehaviour
{
    public enum Type
    {
        Enviroment,Hit,Effect
    };
    public Type type;
    
    private float startVolume;
    private float startPitch;

    public bool infinite;

    public float volumeMult;

    public AudioSource source;
    public float range = 50f;
    private float currentMod = 1;
	void Awake()
    {

        if (!source)
        {
            source = audio;
            if (!source)
            {
                enabled = false;
                return;
            }
        }

        startVolume = source.volume;
        startPitch = source.pitch;

        if (source)
        {
            source.volume = 0;
        }
    }
	void Start ()
    {
        if (source)
        {
            source.volume = CalculateVolume();
        }
    }

	void Update ()
    {

        if (!Camera.main)
            return;
        if (source)
        {
            source.volume = CalculateVolume();
        }
	}
    public float CalculateVolume()
    {
        float finalVolume;
        if (infinite == false)
        {

            float dist = Vector2.Distance(Camera.main.transform.position, transform.position);
            // Volume falls linearly to zero at range: range 50, distance 10 and starting volume
            // 0.8 give 0.64, and anything beyond range is clamped to 0.
            float newVolume = (range - dist) / range * startVolume;
            newVolume = Mathf.Clamp(newVolume, 0, 1f);
            finalVolume = newVolume * currentMod;
        }
        else
        {
            // Infinite sounds ignore distance and are not clamped.
            finalVolume = startVolume * currentMod;
        }

        // volumeMult is overwritten from AudioManager on every call.
        volumeMult = AudioManager.instance.volumeSFX;
        finalVolume *= volumeMult;

        return finalVolume;

    
        
    }

    public void SetMod(float volume,float pitch)
    {
        if (source)
        {
            source.pitch = pitch;
        }
        currentMod = volume;
    }
    public void Restore()
    {
        currentMod = 1f;
        if (source)
        {
            source.pitch = startPitch;
        }
    }

    void OnDrawGizmos()
    {
        if (infinite == true)
            return;
        Gizmos.DrawWireSphere(transform.position, range);
    }
    
}
