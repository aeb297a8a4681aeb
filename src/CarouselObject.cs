using UnityEngine;

/// <summary>
/// One slot of the part carousel: the part and its crate shown there, the slot's fixed offset
/// along the carousel path and its current position on that path (0..1).
/// </summary>
public class CarouselObject : MonoBehaviour
{
    public GameObject part;
    public GameObject crate;
    public float carouselTweenOffset;
    public float carouselObjectTweenValue;
}
