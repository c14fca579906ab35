// Stand-in for Standard Assets' ColorCorrectionCurves image effect: it keeps the saturation (there is no rendering).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1;
    }
}
