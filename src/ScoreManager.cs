/*
 * Keeps the running score and soul totals behind static calls; both static methods go through
 * instance, which is set only once this component's Start has run.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public int score;
    public static ScoreManager instance;
    public int souls;
    void Start()
    {
        instance = this;
    }
    public static void AddScore(int count)
    {
        instance.Add(count);
    }
    public static void AddSouls(int Count)
    {
        instance.soulsAdd(Count);
    }
    void soulsAdd(int Count)
    {
        souls += Count;
    }
    void Add(int count)
    {
        score += count;
    }
}
