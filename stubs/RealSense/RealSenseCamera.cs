// Stand-in for the RealSense depth camera (a device): only whether one is attached. It is attached by
// default; the setting REALSENSE_CAMERA=absent, or a test's own call, makes it absent.
using System;

namespace RSUnityToolkit
{
    public static class RealSenseCamera
    {
        public static bool Attached = Environment.GetEnvironmentVariable("REALSENSE_CAMERA") != "absent";
    }
}
