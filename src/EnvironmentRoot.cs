/*
 * Marks a loaded environment's root and holds the ambient color EnvironmentLoader applies.
 */
using UnityEngine;

public class EnvironmentRoot : MonoBehaviour {
    public Color ambientLight;
}
