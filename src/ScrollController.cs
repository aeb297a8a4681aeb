using UnityEngine;


/// <summary>
/// Holds per-world sprite lists only; it has no behaviour of its own.
/// </summary>
public class ScrollController : MonoBehaviour {

    public UISprite[] earthScrollSprites;
    public UISprite[] pirateScrollSprites;
    public UISprite[] robotScrollSprites;
    public UISprite[] alienScrollSprites;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
