/*
 * Dims a Light on the same GameObject linearly to zero over life seconds, optionally removing the
 * Light when it gets there.
 */
using UnityEngine;

namespace EpicToonFX
{
public class ETFXLightFade : MonoBehaviour
{
    [Header("Seconds to dim the light")]
    public float life = .2f;
    public bool killAfterLife = true;
    Light li;
    float initIntensity;
    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponent<Light>())
        {
            li = gameObject.GetComponent<Light>();
            initIntensity = li.intensity;
        }
        else
        {
            // Without a Light, Update's identical check skips all work.
            print("No light object found on " + gameObject.name);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<Light>())
        {
            // For example, intensity 2, life 0.2 and a deltaTime of 0.02 drop it by 0.2 per frame,
            // reaching 0 after 10 frames.
            li.intensity -= initIntensity * (Time.deltaTime / life);
            if (killAfterLife)
            {
                if (li.intensity <= 0)
                {
                    // Once the Light is gone, the GetComponent check fails and the fade stops.
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }

    }
}
}
