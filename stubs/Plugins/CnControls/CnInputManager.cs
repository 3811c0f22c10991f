// Stand-in for the CnControls plugin: the input manager behind its on-screen joystick. The joystick
// is a device, so the host sets the axes; an untouched axis reads 0.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CnInputManager()
        {
            Engine.Resetting += () => axes.Clear();
        }

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        /// <summary>
        /// Host side: the joystick held at value on this axis.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }
}
