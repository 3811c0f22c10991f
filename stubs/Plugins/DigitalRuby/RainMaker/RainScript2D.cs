// Stand-in for the RainMaker plugin's 2D rain: a renderer, so only the intensity it would draw.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        public float RainIntensity;
    }
}
