/*
 * Receives SendMessage shake requests by method name and forwards each to EZCameraShake with
 * roughness 50, no fade-in, and a fade-out of 1, 0.5 or 3 seconds.
 */
using UnityEngine;

public class CamShaker : MonoBehaviour
{


    private void StartingShake(float magnitude)
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, 50f, 0f, 1f);
    }
    private void StartingShake2(float magnitude)
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, 50f, 0f, 0.5f);
    }
    private void StartingLongShake(float magnitude)
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, 50f, 0f, 3f);
    }
}
