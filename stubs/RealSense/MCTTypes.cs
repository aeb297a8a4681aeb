// Stand-in for the RealSense Unity toolkit's MCTTypes (a depth-camera device's toolkit): the type
// holder of the gesture names.
namespace RSUnityToolkit
{
    public static class MCTTypes
    {
        public enum RSUnityToolkitGestures
        {
            FingersSpread,
            TwoFingersPinch,
            V_Sign,
            Grab,
            None
        }
    }
}
