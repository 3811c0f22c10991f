/*
 * Every three seconds, moves a RainScript2D's RainIntensity by a random step, aiming to keep it
 * within 0 to 1. A coin flip picks the direction: 0 raises the intensity and 1 lowers it. The loop
 * runs until the component's coroutines stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class SmoothRain : MonoBehaviour
    {
        public RainScript2D RainScript;

        // Use this for initialization
        void Start ()
        {
            StartCoroutine(Rain());
        }
        IEnumerator Rain()
        {
            while (true)
            {
                yield return new WaitForSeconds(3);
                int rand_val = Random.Range(0,2);
                // At or above 1, only a drop of 0.1 is allowed; at or below 0, only a rise of 0.1;
                // between them, the step is a random 0.01–0.1. A step from inside can overshoot,
                // for example 0.95 + 0.08 = 1.03, after which only drops apply. At exactly 1.0
                // with a flip of 0, nothing changes that tick.
                if (RainScript.RainIntensity >= 1.0f && rand_val == 1)
                {
                    RainScript.RainIntensity = RainScript.RainIntensity-0.1f;
                }
                else if (RainScript.RainIntensity <= 0.0f && rand_val == 0)
                {
                    RainScript.RainIntensity = RainScript.RainIntensity+0.1f;
                }
                else if (RainScript.RainIntensity > 0.0f && RainScript.RainIntensity < 1.0f)
                {
                    switch (rand_val)
                    {
                        case 0:
                            RainScript.RainIntensity = RainScript.RainIntensity + Random.Range(0.01f, 0.1f);
                            break;
                        case 1:
                            RainScript.RainIntensity = RainScript.RainIntensity - Random.Range(0.01f, 0.1f);
                            break;
                    }
                }                
            }
        }
    }
}
