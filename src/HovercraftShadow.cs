/*
 * Keeps a shadow plane under the hovercraft: each frame two 20-unit downward raycasts from the
 * front and back points find the ground, then the plane sits 1.5 units above the front hit and
 * faces the back hit. StartMe must run first to detach and cache the plane.
 */
using UnityEngine;

public class HovercraftShadow : MyMonoBehaviour {

    #region Editor_Members
    /// <summary>Shadow Plane</summary>
    public GameObject shadowPlane;

    public GameObject frontPosition;
    public GameObject backPosition;
    #endregion
    #region Private_Members
    Transform shadowTransform;
    #endregion

    public override void StartMe()
    {
        // Unparenting puts the plane in world space, so the hovercraft's own tilt does not carry
        // it along.
        shadowPlane.transform.parent = null;
        shadowTransform = shadowPlane.transform;
    }

    public override void UpdateMe()
    {

        RaycastHit hit;

        Vector3 frontHit = Vector3.zero;
        Vector3 backHit = Vector3.zero;

        if (Physics.Raycast(frontPosition.transform.position, -frontPosition.transform.up, out hit, 20f))
        {
            frontHit = hit.point;

            // If the front ray hits but the back ray misses, the plane keeps its last position and
            // visibility.
            if (Physics.Raycast(backPosition.transform.position, -backPosition.transform.up, out hit, 20f))
            {

                backHit = hit.point;
                backHit.y += 1.5f;
                frontHit.y += 1.5f;
                shadowTransform.position = frontHit;
                shadowTransform.LookAt(backHit, Singleton<Hovercraft>.Instance.transform.up);
                setVisible(true);
            }
        }
        else
            setVisible(false);

    }

    public override void RenderMe(float sizefactor)
    {

    }


    void setVisible(bool visible)
    {
        shadowPlane.SetActive(visible);
    }

    /// <summary>
    /// The plane was unparented in StartMe, so it is not destroyed along with this object and has
    /// to be removed here.
    /// </summary>
    void OnDestroy()
    {
        if (shadowPlane != null)
            Destroy(shadowPlane);
    }
}
