// Stand-in for the EZ Camera Shake plugin: the shaker on the camera. Small code of its own: each
// shake moves the camera around where it stood, fades in, fades out, and the camera then rests
// exactly where it started.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        /// <summary>
        /// World units moved per unit of magnitude at full strength.
        /// </summary>
        const float Influence = 0.1f;

        public static CameraShaker Instance;

        readonly List<Shake> shakes = new List<Shake>();
        Vector3 restPosition;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0)
            {
                restPosition = transform.position;
            }
            shakes.Add(new Shake(magnitude, roughness, fadeInTime, fadeOutTime));
        }

        void Update()
        {
            if (shakes.Count == 0)
            {
                return;
            }
            Vector3 offset = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                shakes[i].time += Time.deltaTime;
                if (shakes[i].State == CameraShakeState.Inactive)
                {
                    shakes.RemoveAt(i);
                }
                else
                {
                    offset += shakes[i].Offset();
                }
            }
            transform.position = shakes.Count == 0 ? restPosition : restPosition + offset;
        }

        class Shake
        {
            readonly float magnitude;
            readonly float roughness;
            readonly float fadeIn;
            readonly float fadeOut;
            public float time;

            public Shake(float magnitude, float roughness, float fadeIn, float fadeOut)
            {
                this.magnitude = magnitude;
                this.roughness = roughness;
                this.fadeIn = fadeIn;
                this.fadeOut = fadeOut;
            }

            public CameraShakeState State
            {
                get
                {
                    if (time < fadeIn)
                    {
                        return CameraShakeState.FadingIn;
                    }
                    return time < fadeIn + fadeOut ? CameraShakeState.FadingOut : CameraShakeState.Inactive;
                }
            }

            /// <summary>
            /// Two sines of the roughness give the jitter; the strength ramps up over fadeIn and
            /// down to nothing over fadeOut.
            /// </summary>
            public Vector3 Offset()
            {
                float strength = State == CameraShakeState.FadingIn ? time / fadeIn : 1f - (time - fadeIn) / fadeOut;
                float phase = time * roughness;
                float x = (float)Math.Sin(phase * 1.3f);
                float y = (float)Math.Sin(phase * 1.7f + 1f);
                return new Vector3(x, y, 0f) * (magnitude * strength * Influence);
            }
        }
    }
}
