/*
 * Turns one panel UI texture into a drop target for a single module position. It listens to the
 * shared cursor events, highlights itself and turns the hovercraft to hoverCraftOrientation's
 * rotation while the cursor is over it, and raises static hover and drop events that carry its
 * panelModulePosition. OnEnable also shows moduleExistsIndicator when that slot already holds a
 * module.
 */
using UnityEngine;

public class PanelEventListener : MonoBehaviour {

    public delegate void OnPartDrop(Hovercraft.ModulePositions modulePosition);
    public static event OnPartDrop OnPartDropped;

    public delegate void OnPartEnter(Hovercraft.ModulePositions modulePosition);
    public static event OnPartEnter OnPartHoverEnter;

    public delegate void OnPartExit(Hovercraft.ModulePositions modulePosition);
    public static event OnPartEnter OnPartHoverExit;

    public GameObject hoverCraftOrientation;

    public Hovercraft.ModulePositions panelModulePosition;

    Color initialMaterialColor;
    Color onHoverColor = Color.white;

    UITexture panelUITexture;

    bool isHovered;

    GameObject previewModule;

	/// <summary>
	/// The starting texture colour is cached so exit and disable can restore it; turning the
	/// hovercraft takes 3 seconds.
	/// </summary>
	void Start () {
	
        panelUITexture = gameObject.GetComponent<UITexture>();
        initialMaterialColor = panelUITexture.color;
        rotateTime = 3f;

	}

    public UITexture moduleExistsIndicator;
    float rotateTime ;

    void Update()
    {
      
    }

    /// <summary>
    /// Entering this panel highlights it, turns the hovercraft to the panel's orientation, and
    /// reports the hover to listeners.
    /// </summary>
    private void GrabOnCursorEnter(GameObject objectHit)
    {

        if(objectHit == gameObject)
        {
            panelUITexture.color = onHoverColor;

            iTween.RotateTo( Singleton<Hovercraft>.Instance.gameObject, hoverCraftOrientation.transform.rotation.eulerAngles, rotateTime);

            OnPartHoverEnter(panelModulePosition);

            isHovered = true;

        }
    }

    private void GrabOnCursorExit(GameObject objectHit)
    {
        if (objectHit == gameObject) 
        {
            panelUITexture.color = initialMaterialColor;
            isHovered = false;
            OnPartHoverExit(panelModulePosition);

        }
        
    }

    /// <summary>
    /// Restores the highlight when the cursor is already over the panel but no enter was seen,
    /// without raising any event.
    /// </summary>
    private void GrabOnCursorStay(GameObject objectHit)
    {
        if (objectHit == gameObject && !isHovered)
        {
            panelUITexture.color = onHoverColor;

            isHovered = true;
        }
    }

    /// <summary>
    /// A drop counts only for an object that has a Module and only while this panel is hovered.
    /// </summary>
    private void GrabOnCursorRelease(GameObject objectReleased)
    {
        if (objectReleased.gameObject.GetComponent<Module>()!= null && isHovered)
        {
            if (OnPartDropped != null)
            {
                OnPartDropped(panelModulePosition);
            }

        }
    }

    /// <summary>
    /// The indicator is refreshed on each enable, so it shows whether the slot was filled at the
    /// moment the panel appeared.
    /// </summary>
    void OnEnable()
    {
        CursorControl.OnCursorEnter += GrabOnCursorEnter;
        CursorControl.OnCursorExit += GrabOnCursorExit;
        CursorControl.OnCursorStay += GrabOnCursorStay;
        CursorControl.OnCursorRelease += GrabOnCursorRelease;

        HovercraftModel hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;

        if (hovercraftModel.modules[(int)panelModulePosition] != null)
        {
            moduleExistsIndicator.enabled = true;
        }
        else 
        {
            moduleExistsIndicator.enabled = false;
        }

    }

    void OnDisable()
    {
        CursorControl.OnCursorEnter -= GrabOnCursorEnter;
        CursorControl.OnCursorExit -= GrabOnCursorExit;
        CursorControl.OnCursorStay -= GrabOnCursorStay;
        CursorControl.OnCursorRelease -= GrabOnCursorRelease;

        // Resetting the colour and hover flag means a re-enabled panel starts unhighlighted and
        // cannot report a drop from an old hover.
        panelUITexture.color = initialMaterialColor;
        isHovered = false;
    } 
	
}
