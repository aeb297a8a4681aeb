// Stand-in for the HighlightingSystem's Highlighter (outline rendering, a renderer): keeps the
// outline's on/off state in plain fields; nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        // Constant outline and its colour.
        public bool constant;
        public Color constantColor = Color.white;

        // Flashing outline and its frequency in flashes per second.
        public bool flashing;
        public float flashingFrequency;

        // Whether this object hides outlines behind it, and whether its own outline shows through
        // other objects (on by default, as in the original).
        public bool occluder;
        public bool seeThrough = true;

        public void ConstantOn(Color color)
        {
            constantColor = color;
            constant = true;
        }

        public void ConstantOff()
        {
            constant = false;
        }

        public void FlashingOn(float frequency)
        {
            flashingFrequency = frequency;
            flashing = true;
        }

        public void FlashingOff()
        {
            flashing = false;
        }

        public void OccluderOn()
        {
            occluder = true;
        }

        public void SeeThroughOff()
        {
            seeThrough = false;
        }

        public void SeeThroughSwitch()
        {
            seeThrough = !seeThrough;
        }
    }
}
