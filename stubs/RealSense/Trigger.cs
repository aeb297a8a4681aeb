// Stand-in for the RealSense Unity toolkit's triggers (a depth-camera device's toolkit): a trigger
// holds rules and the result of the last check.
using System;
using UnityEngine;

namespace RSUnityToolkit
{
    public class Trigger : MonoBehaviour
    {
        public BaseRule[] Rules;
        public bool Success;
    }

    public class EventTrigger : Trigger
    {
        // Marks an action class as supporting event triggers.
        [AttributeUsage(AttributeTargets.Class)]
        public class EventTriggerAtt : Attribute
        {
        }
    }
}
