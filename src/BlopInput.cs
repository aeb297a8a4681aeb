/*
 * Reports which tracking area is active from the active state of three scene objects; the
 * lifecycle hooks are empty.
 */
using UnityEngine;

public class BlopInput : MyMonoBehaviour
{

    public enum BlopAreas{
        NONE,LEFT,RIGHT,BOTH
    }
    

    public GameObject pointcloudInputCenter;
    public GameObject pointcloudInputRight;
    public GameObject pointcloudInputLeft;

    /// <summary>
    /// The checks run center, then right, then left, so center wins over the others: center and
    /// left both active gives BOTH, and NONE comes back only when all three are inactive.
    /// </summary>
    public BlopAreas CurrentBlop
    {
        get
        {
            if (pointcloudInputCenter.activeSelf)
            {
                return BlopAreas.BOTH;
            }
            if (pointcloudInputRight.activeSelf)
            {
                return BlopAreas.RIGHT;
            }
            if (pointcloudInputLeft.activeSelf)
            {
                return BlopAreas.LEFT;
            }
            return BlopAreas.NONE;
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
