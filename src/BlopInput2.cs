/*
 * Derives the tracking area from the world x position of a single indicator object.
 */
using UnityEngine;

public class BlopInput2 : MyMonoBehaviour
{
    public GameObject indicator;

    public BlopInput.BlopAreas CurrentBlop
    {
        get
        {
            // Only the sign matters: x of 0.3 gives RIGHT, -2 gives LEFT and exactly 0 gives BOTH,
            // so NONE is never returned.
            if (indicator.transform.position.x > 0)
            {
                return BlopInput.BlopAreas.RIGHT;
            }
            else if (indicator.transform.position.x < 0)
            {
                return BlopInput.BlopAreas.LEFT;
            }
            return BlopInput.BlopAreas.BOTH;
        }
    }

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }
}
