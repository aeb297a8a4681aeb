/*
 * Holds an Inspector-assigned array of components and has no behavior of its own.
 */
using UnityEngine;

public class CameraScripts : MonoBehaviour
{
    public Component[] cameraComponents;
}
