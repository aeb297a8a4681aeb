// Stand-in for the RealSense Unity toolkit's rules (a depth-camera device's toolkit): a rule says
// whether its condition fired in this frame.
using UnityEngine;

namespace RSUnityToolkit
{
    public class BaseRule : MonoBehaviour
    {
        public virtual bool Process()
        {
            return false;
        }
    }

    public class GestureDetectedRule : BaseRule
    {
        public MCTTypes.RSUnityToolkitGestures Gesture = MCTTypes.RSUnityToolkitGestures.None;

        // No device feeds hand data into the stand-in, so no gesture is ever detected.
        public override bool Process()
        {
            return false;
        }
    }
}
