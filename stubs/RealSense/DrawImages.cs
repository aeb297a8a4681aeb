// Stand-in for the depth-camera toolkit's DrawImages (a device's guide-image overlay): callers only
// switch it on and off through `enabled`; nothing is drawn.
using UnityEngine;

public class DrawImages : MonoBehaviour
{
}
