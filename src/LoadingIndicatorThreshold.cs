/*
 * A MonoBehaviour with no members, which adds no behavior.
 */
using UnityEngine;

public class LoadingIndicatorThreshold : MonoBehaviour {

}
