// Stand-in for the camera image effects (ASCII effect and Unity's standard-asset colour correction curves):
// the renderer's work is not rebuilt, the components only hold their settings.
using UnityEngine;

namespace AsciiImageEffect
{
    public class Ascii : MonoBehaviour
    {
        public float amount;
        public float saturation = 1f;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1f;
    }
}
