/*
 * Scales the AudioSource pitch once at start by a random factor within ±randomPercent percent.
 */
using UnityEngine;

namespace EpicToonFX
{
public class ETFXPitchRandomizer : MonoBehaviour
{

    public float randomPercent = 10;
    // Use this for initialization
    void Start()
    {
       // A randomPercent of 10 gives a factor between 0.9 and 1.1.
       transform.GetComponent<AudioSource>().pitch *= 1 + Random.Range(-randomPercent / 100, randomPercent / 100);
    }
}
}
