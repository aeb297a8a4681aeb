/*
 * Lets the player drag the part in one tray slot onto the hovercraft. Hovering shows the selection
 * arrow from that slot's part clone. It listens to the static CursorControl grab, release, enter
 * and exit events while enabled. A grab of this slot's clone makes the clone follow the cursor.
 * Releasing it over the object named "HovercraftOrientations" installs it through
 * PitstopParts.SelectPart; any other release tweens it back to its tray.
 */
using UnityEngine;

public class PitstopPartButton : MonoBehaviour {

	//GLOBALS
	public PitstopParts pitstopParts;
	public int pitstopPartSlot; // 0 = left, 1 = middle, 2 = right
	
	public UICamera uiCamera;

	public ModuleIndicator moduleIndicator;

    private bool isGrabbed = false;
    private Vector3 grabbedObjectPos = new Vector3();
    private Vector3 grabbedObjectInitialPos = new Vector3();
    private GameObject grabbedObject;
	private GameObject slotObject;
	
	private GameObject currHoverObject;

	void Start() {

	}

	/// <summary>Called by Unity from the NGUI script</summary>
	void OnHover(bool isOver)
    {
        // After PitstopParts destroys this slot's clone, the entry compares equal to null, and the
        // button turns itself off the next time it is hovered.
        if (pitstopParts.partClones[pitstopPartSlot] == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

		// While dragging, hover changes must not move or hide the arrow.
		if (!isGrabbed)
        {
             pitstopParts.selectionArrow.gameObject.SetActive(isOver);

            slotObject = pitstopParts.SelectedPartClone(pitstopPartSlot);
            pitstopParts.selectionArrow.start = slotObject;
		}
	}

    void OnHoverButtonDidComplete()
    {
       
    }

	void Update() {
        if (isGrabbed) {
            grabbedObjectPos = new Vector3(Singleton<InputController>.Instance.CursorPosition.x,
                                           Singleton<InputController>.Instance.CursorPosition.y,
                                           10.0f);

            // A z of 10 is the distance in front of the UI camera at which the dragged part is
            // held.
            grabbedObject.transform.position = uiCamera.camera.ScreenToWorldPoint(grabbedObjectPos);
        }
    }

    /// <summary>Called by Unity from the NGUI script</summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
        }
    }

	void GrabOnCursorRelease(GameObject objectReleased)
    {	
		// Every button receives each release, but only the one holding a part acts on it.
		if( isGrabbed ) {
			isGrabbed = false;

            // currHoverObject comes from the last CursorControl enter with no exit since.
            if ( currHoverObject != null && currHoverObject.name == "HovercraftOrientations" ) {
                moduleIndicator.activateModule(pitstopParts.modulePosition, grabbedObject.GetComponent<Module>().Type);
                slotObject = pitstopParts.SelectedPartClone(pitstopPartSlot);
                slotObject.transform.position = grabbedObject.transform.position;

				// SelectPart destroys the clone and starts the install animation from where the
				// clone was dropped. Destroy is deferred to the end of the frame, so the clone is
				// still usable below.
				pitstopParts.SelectPart(pitstopParts.modulePosition, pitstopPartSlot);
				
				grabbedObject.collider.enabled = true;
				if( grabbedObject.gameObject.GetComponent<BoxCollider>() != null ) {
					// This halves the collider that ConfigurePart doubled.
					grabbedObject.gameObject.GetComponent<BoxCollider>().size /= 2;
				} else if( grabbedObject.gameObject.GetComponent<SphereCollider>() != null ) {
					grabbedObject.gameObject.GetComponent<SphereCollider>().radius /= 2;
				}
                grabbedObject.gameObject.tag = "Untagged";
			} else {
				// The collider is turned back on at once, while the return tween still runs for 2
				// seconds.
				iTween.MoveTo(grabbedObject, grabbedObjectInitialPos, 2.0f);
				grabbedObject.collider.enabled = true;
			}
		}

        // The arrow is hidden on any release, including by buttons that held nothing.
        pitstopParts.selectionArrow.gameObject.SetActive(false);
    }

	void GrabOnCursorGrab(GameObject objectGrabbed)
    {
        // Every button receives each grab, so this check keeps all but the owner of the grabbed
        // clone out.
        if (objectGrabbed == pitstopParts.SelectedPartClone (pitstopPartSlot)) 
        {
            grabbedObject = objectGrabbed;
			grabbedObject.collider.enabled = false;
            // The starting position is saved so a missed drop can tween back to it.
            grabbedObjectInitialPos = grabbedObject.transform.position;
            isGrabbed = true;

            // Show arrow
            pitstopParts.selectionArrow.gameObject.SetActive(true);
            pitstopParts.selectionArrow.start = grabbedObject;
		}
	}

    void OnCursorEnter(GameObject hoverObject) {
        currHoverObject = hoverObject;

        if ( isGrabbed ) {
            
        }
    }

    void OnCursorExit(GameObject hoverObject) {
        currHoverObject = null;
    }

    /// <summary>
    /// These events are static, so subscribing in OnEnable and unsubscribing in OnDisable keeps
    /// disabled or destroyed buttons from receiving them.
    /// </summary>
    void OnEnable() {
        CursorControl.OnCursorRelease += GrabOnCursorRelease;
        CursorControl.OnCursorGrab += GrabOnCursorGrab;
        CursorControl.OnCursorEnter += OnCursorEnter;
        CursorControl.OnCursorExit += OnCursorExit;
    }

    void OnDisable() {
        CursorControl.OnCursorRelease -= GrabOnCursorRelease;
        CursorControl.OnCursorGrab -= GrabOnCursorGrab;
        CursorControl.OnCursorEnter -= OnCursorEnter;
        CursorControl.OnCursorExit -= OnCursorExit;
    }
}
