/*
 * Runs the drag-and-drop assembly of hovercraft modules as a small state machine whose current
 * state lives in the inherited currentState. StartMe maps the inspector array into a name-keyed
 * dictionary, subscribes to cursor and panel events, and starts in Checkforgrab. Grabbing an
 * object that has a Module switches to Grabbed: the item is shrunk, follows the cursor, the
 * hovercraft is raised, and the panels appear, while panel hover events build a preview clone on
 * the chosen connector. A drop switches to Released, which either installs a clone of the item
 * through AddModule or tweens the item back. It then restores the UI after two seconds and returns
 * to Checkforgrab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state-named EnterState and Update methods below each belong to one GrabStates value; all
/// shared data passes through the private fields.
/// </summary>
public class AssemblyStateMachine : StateMachineBase{
    /// <summary>
    /// Only Checkforgrab, Grabbed and Released are ever assigned to currentState in this class;
    /// Grabcompleted has nothing but an empty enter method.
    /// </summary>
    private enum GrabStates
    {
        Checkforgrab = 0,
        Grabbed,
        Released,
        Grabcompleted
    }

    /// <summary>
    /// Needs at least 19 entries in exactly the order StartMe reads them; a shorter array makes
    /// StartMe throw on the first missing index.
    /// </summary>
    public GameObject[] assemblyObjects;
    Vector3 dragItemPos;
    GameObject currGrabbedItem;
    UICamera uiCamera;
    /// <summary>
    /// Position, scale and layer of the grabbed item as they were before Grabbed shrank it, so
    /// Released and the installed clone can be put back.
    /// </summary>
    Vector3 grabbedItemInitialPosition;
    Vector3 onReleasePosition;
    Dictionary<string, GameObject> assemblyGameObjectList = new Dictionary<string, GameObject>();
    float directionalLightIntensity;
    Vector3 grabbedItemInitialScale;
    int grabbedItemInitialLayer;

    Color panelColor;

    /// <summary>
    /// The connector slot the next AddModule fills, set either by a panel hover or, when the item
    /// is released away from any panel, by the hovercraft's free-position lookup.
    /// </summary>
    Hovercraft.ModulePositions partModulePosition;

    Module tweenModule;

    /// <summary>
    /// The last object the cursor entered, reset to null on exit; a release reads it to decide
    /// whether the cursor is over a panel.
    /// </summary>
    GameObject cursorHit;

    /// <summary>
    /// Chooses between installing and returning the item in Released_EnterState; it is cleared only
    /// after a module has been installed.
    /// </summary>
    bool isReleasedOnPanel = false;
    /// <summary>
    /// previewModule is the outlined clone shown while a panel is hovered; existingModule is the
    /// installed module it temporarily hides.
    /// </summary>
    GameObject previewModule;
    GameObject existingModule;
	
	public override void StartMe (){

        // Dictionary.Add throws on a duplicate key, so StartMe must run only once per instance, or
        // the second call fails here.
        assemblyGameObjectList.Add("UICamera3D", assemblyObjects[0]);
        assemblyGameObjectList.Add("Carouselbuttons", assemblyObjects[1]);
        assemblyGameObjectList.Add("Startbutton", assemblyObjects[2]);
        assemblyGameObjectList.Add("DirectionalLight", assemblyObjects[3]);
        assemblyGameObjectList.Add("Carousel", assemblyObjects[4]);
        assemblyGameObjectList.Add("Panels", assemblyObjects[5]);
        assemblyGameObjectList.Add("HoverCraftParent", assemblyObjects[6]);
        assemblyGameObjectList.Add("HandCursor", assemblyObjects[7]);
        assemblyGameObjectList.Add("ArmCamera", assemblyObjects[8]);
        assemblyGameObjectList.Add("InstructionsPanel", assemblyObjects[9]);
        assemblyGameObjectList.Add("InteractionBlocker", assemblyObjects[10]);
        assemblyGameObjectList.Add("InstructionsText", assemblyObjects[11]);
        assemblyGameObjectList.Add("ModuleStatsText", assemblyObjects[12]);
        assemblyGameObjectList.Add("StatsValue", assemblyObjects[13]);
        assemblyGameObjectList.Add("ModuleIndicator", assemblyObjects[14]);
        assemblyGameObjectList.Add("Portal", assemblyObjects[15]);
        assemblyGameObjectList.Add("HovercraftStatsDisplay", assemblyObjects[16]);
        assemblyGameObjectList.Add("ModuleIcon", assemblyObjects[17]);
        assemblyGameObjectList.Add("CarouselToolTip", assemblyObjects[18]);

        // The UI camera is cached because Grabbed_Update uses it every frame to turn the cursor
        // position into a world position.
        uiCamera = assemblyGameObjectList["UICamera3D"].GetComponent<UICamera>();
        directionalLightIntensity = assemblyGameObjectList["DirectionalLight"].GetComponent<Light>().intensity;


        // These are static events, so the handlers stay registered until OnDisable removes them.
        CursorControl.OnCursorEnter += GrabOnCursorEnter;
        CursorControl.OnCursorExit += GrabOnCursorExit;
        CursorControl.OnCursorStay += GrabOnCursorStay;
        CursorControl.OnCursorGrab += GrabOnCursorGrab;
        CursorControl.OnCursorRelease += GrabOnCursorRelease;

        PanelEventListener.OnPartDropped  +=  OnPartDropped;
        PanelEventListener.OnPartHoverEnter  +=  OnPartHoverEnter;
        PanelEventListener.OnPartHoverExit  +=  OnPartHoverExit;

        currentState = GrabStates.Checkforgrab;
		
	}

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        Debug.Log("Unsubscribing from event");
        // Removes exactly the handlers StartMe added, so a disabled machine no longer reacts to
        // cursor or panel events.
        CursorControl.OnCursorEnter -= GrabOnCursorEnter;
        CursorControl.OnCursorExit -= GrabOnCursorExit;
        CursorControl.OnCursorStay -= GrabOnCursorStay;
        CursorControl.OnCursorGrab -= GrabOnCursorGrab;
        CursorControl.OnCursorRelease -= GrabOnCursorRelease;

        PanelEventListener.OnPartDropped -= OnPartDropped;
        PanelEventListener.OnPartHoverEnter -= OnPartHoverEnter;
        PanelEventListener.OnPartHoverExit -= OnPartHoverExit;
   
    }

    private IEnumerator Checkforgrab_EnterState()
    {
        yield return null;
    }
	void Checkforgrab_Update () {

        // The A key toggles between the arm camera and the drawn hand cursor, and only in Test mode;
        // exactly one of the two is active at a time.
        if (Input.GetKeyDown(KeyCode.A) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            if (assemblyGameObjectList["ArmCamera"].activeSelf)
            {
                assemblyGameObjectList["HandCursor"].GetComponent<CursorControl>().drawCursor = true;
                assemblyGameObjectList["ArmCamera"].SetActive(false);
            }
            else
            {
                assemblyGameObjectList["HandCursor"].GetComponent<CursorControl>().drawCursor = false;
                assemblyGameObjectList["ArmCamera"].SetActive(true);
            }
        }

	}
    private IEnumerator Checkforgrab_ExitState()
    {
        yield return null;
    }



    private IEnumerator Grabbed_EnterState()
    {

         // Scale, position and layer are captured before the shrink and the layer changes below so
         // Released and the installed module can restore them.
         grabbedItemInitialScale = currGrabbedItem.transform.localScale;
         grabbedItemInitialPosition = currGrabbedItem.transform.position;
         grabbedItemInitialLayer = currGrabbedItem.layer;

        // Raises the hovercraft 6 units on y over 2 seconds, for example from y 2 to y 8; Released
        // tweens it back to the HoverCraftParent position.
        Vector3 raisedPosition = new Vector3(Singleton<Hovercraft>.Instance.gameObject.transform.position.x, Singleton<Hovercraft>.Instance.gameObject.transform.position.y+6, Singleton<Hovercraft>.Instance.gameObject.transform.position.z);
        iTween.MoveTo(Singleton<Hovercraft>.Instance.gameObject, raisedPosition, 2f);

        
        // These UI parts are hidden only for the drag and are shown again after the two-second
        // wait in Released_EnterState.
        assemblyGameObjectList["Carouselbuttons"].SetActive(false);
        assemblyGameObjectList["Startbutton"].SetActive(false);
        assemblyGameObjectList["InstructionsPanel"].SetActive(false);
        assemblyGameObjectList["ModuleIndicator"].SetActive(false);
        assemblyGameObjectList["HovercraftStatsDisplay"].SetActive(false);

        if (assemblyGameObjectList["CarouselToolTip"].activeSelf)
        {
            assemblyGameObjectList["CarouselToolTip"].SetActive(false);
        }

        // The carousel sits on layer 8 during the drag and is set back to layer 1 in
        // Released_EnterState.
        NGUITools.SetLayer(assemblyGameObjectList["Carousel"], 8);
        assemblyGameObjectList["HoverCraftParent"].SetActive(false);

        NGUITools.SetLayer(currGrabbedItem, assemblyGameObjectList["Panels"].layer);

        // Stops the endless spin that Released_EnterState starts on the item; its collider stays
        // off until the end of Released_EnterState.
        iTween.Stop(currGrabbedItem);
        currGrabbedItem.collider.enabled = false;
        currGrabbedItem.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        assemblyGameObjectList["Panels"].SetActive(true);
         
         yield return null;
    }
	void Grabbed_Update () {

        // A z of 1 makes ScreenToWorldPoint place the item one unit in front of the UI camera, at
        // the cursor's screen x and y.
        dragItemPos = new Vector3(Singleton<InputController>.Instance.CursorPosition.x, Singleton<InputController>.Instance.CursorPosition.y, 1f);
        currGrabbedItem.transform.position = uiCamera.camera.ScreenToWorldPoint(dragItemPos);

	}

    /// <summary>
    /// Builds the hover preview for one connector; OnPartHoverExit undoes it by reactivating
    /// existingModule and destroying previewModule.
    /// </summary>
    void ModulePreview(Hovercraft.ModulePositions panelModulePosition) {

        HovercraftModel hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;

        // The installed module is only deactivated, not destroyed, so leaving the panel can bring
        // it back unchanged.
        if (hovercraftModel.modules[(int)panelModulePosition] != null) 
        {
            existingModule = hovercraftModel.modules[(int)panelModulePosition].gameObject;
            existingModule.SetActive(false);
        }

        // The clone inherits the grabbed item's 0.1 scale, which is reset to one after parenting
        // below.
        previewModule = Instantiate(currGrabbedItem, hovercraftModel.transform.position, hovercraftModel.transform.rotation) as GameObject;

        Module previewModuleComp = previewModule.GetComponent<Module>();
        previewModule.gameObject.tag = "Untagged";
        NGUITools.SetLayer(previewModule, grabbedItemInitialLayer);

        // Parenting to the slot's connector and zeroing the local transform seats the preview
        // exactly where an installed module goes.
        previewModule.transform.parent = hovercraftModel.connectors[(int)panelModulePosition].transform;

        previewModule.transform.localPosition = Vector3.zero;
        previewModule.transform.localRotation = Quaternion.identity;
        previewModule.transform.localScale = Vector3.one;

        previewModuleComp.ActivateOutline(0.05f, default(Color));

    }

    /// <summary>
    /// Shared by every drop path; it ends by returning the machine to Checkforgrab.
    /// </summary>
    private IEnumerator Released_EnterState()
    {
        assemblyGameObjectList["Panels"].SetActive(false);
        if (isReleasedOnPanel)
        {
            // The collider is halved only around AddModule, so the clone keeps the halved size
            // while the original is restored: a BoxCollider size of (2,2,2) gives the clone
            // (1,1,1) and the original (2,2,2) again.
            if (currGrabbedItem.gameObject.GetComponent<BoxCollider>() != null)
            {
                currGrabbedItem.gameObject.GetComponent<BoxCollider>().size /= 2;
            }
            else if (currGrabbedItem.gameObject.GetComponent<SphereCollider>() != null)
            {
                currGrabbedItem.gameObject.GetComponent<SphereCollider>().radius /= 2;
            }

            // AddModule clones the item while it is still at the drop point and at 0.1 scale; only
            // afterwards is the original moved and scaled back.
            AddModule();
            currGrabbedItem.transform.position = grabbedItemInitialPosition;
            currGrabbedItem.transform.localScale = grabbedItemInitialScale;

            if (currGrabbedItem.gameObject.GetComponent<BoxCollider>() != null)
            {
                currGrabbedItem.gameObject.GetComponent<BoxCollider>().size *= 2;
            }
            else if (currGrabbedItem.gameObject.GetComponent<SphereCollider>() != null)
            {
                currGrabbedItem.gameObject.GetComponent<SphereCollider>().radius *= 2;
            }

            // A negative value means the first grab is not yet recorded; it is set to 1 once and
            // is then left alone.
            if (Statistics.Get(Statistics.StatisticsEntry.ModuleGrabDone) < 0)
            {
                Statistics.Set(Statistics.StatisticsEntry.ModuleGrabDone, 1);
            }

            isReleasedOnPanel = false;

        }
        else
        {
            // Without a panel target, the item glides back to its saved carousel position and
            // scale over 2 seconds.
            iTween.MoveTo(currGrabbedItem, grabbedItemInitialPosition, 2f);
            iTween.ScaleTo(currGrabbedItem, grabbedItemInitialScale, 2f);
            NGUITools.SetLayer(assemblyGameObjectList["Carousel"], 1);
        }
        
        // The blocker stays active for the whole two-second wait, which matches the length of the
        // tweens started just before and after it.
        assemblyGameObjectList["InteractionBlocker"].SetActive(true);

        iTween.MoveTo(Singleton<Hovercraft>.Instance.gameObject, assemblyGameObjectList["HoverCraftParent"].transform.position, 2f);
        iTween.RotateTo(Singleton<Hovercraft>.Instance.gameObject, assemblyGameObjectList["HoverCraftParent"].transform.rotation.eulerAngles, 2f);

        yield return new WaitForSeconds(2f);

        assemblyGameObjectList["ModuleIndicator"].SetActive(true);
        assemblyGameObjectList["HovercraftStatsDisplay"].SetActive(true);
        assemblyGameObjectList["Carouselbuttons"].SetActive(true);
        assemblyGameObjectList["InstructionsPanel"].SetActive(true);

        // The carousel tooltip appears only after a grab has been recorded and while the carousel
        // switch is still unrecorded (negative).
        if (Statistics.Get(Statistics.StatisticsEntry.ModuleGrabDone) > 0 && Statistics.Get(Statistics.StatisticsEntry.CarouselSwitchDone) < 0)
        {
            assemblyGameObjectList["CarouselToolTip"].SetActive(true);
        }


        NGUITools.SetLayer(assemblyGameObjectList["Carousel"], 1);

        currGrabbedItem.collider.enabled = true;
        // Spins the item once about world y every 10 to 20 seconds, chosen at random, looping
        // linearly until the next grab stops it.
        iTween.RotateBy(currGrabbedItem, iTween.Hash("y", 1f, "time", UnityEngine.Random.Range(10f, 20f), "space", "World", "looptype", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
        assemblyGameObjectList["HoverCraftParent"].SetActive(true);
        assemblyGameObjectList["Carousel"].GetComponent<PartCarousel>().startRotation();

        assemblyGameObjectList["InteractionBlocker"].SetActive(false);

        // GrabOnCursorGrab ignores grabs until this point, so a new grab cannot replace
        // currGrabbedItem while this sequence still uses it.
        currentState = GrabStates.Checkforgrab;

    }

    /// <summary>
    /// Installs a clone of the grabbed item at partModulePosition: the preview goes, any old module
    /// is taken out of the stats and destroyed, and the clone is registered and animated into
    /// place.
    /// </summary>
    void AddModule() {
		
        if (previewModule != null) {
            Destroy(previewModule.gameObject);		
	   }

        HovercraftModel hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;

        // An occupied slot is replaced, so the old module's values are taken out of the stats
        // display before the old module is destroyed.
        if (hovercraftModel.modules[(int)partModulePosition] != null) {
            assemblyGameObjectList["HovercraftStatsDisplay"].GetComponent<HoverCraftStatDisplay>().removeHoverCraftModuleValue(hovercraftModel.modules[(int)partModulePosition]);
            Destroy(hovercraftModel.modules[(int)partModulePosition].gameObject);
        }   

        GameObject newModuleObj = Instantiate(currGrabbedItem, currGrabbedItem.transform.position, currGrabbedItem.transform.rotation) as GameObject;

        Module newModule = newModuleObj.GetComponent<Module>();

        // Writing into modules is what makes the slot count as filled for hovercraftModulesFilled
        // and for the panels' existing-module indicators.
        hovercraftModel.modules[(int)partModulePosition] = newModule;
        newModule.position = partModulePosition;

        assemblyGameObjectList["HovercraftStatsDisplay"].GetComponent<HoverCraftStatDisplay>().addHoverCraftModuleValue(newModule);

        assemblyGameObjectList["ModuleIndicator"].GetComponent<ModuleIndicator>().activateModule(partModulePosition, newModule.Type);

        newModuleObj.gameObject.tag = "Untagged";
        newModuleObj.gameObject.collider.enabled = true;

        NGUITools.SetLayer(newModuleObj,grabbedItemInitialLayer);
        NGUITools.SetLayer(currGrabbedItem,8);
        
        // Setting Transform.parent keeps the world position, so the local tweens below animate the
        // clone from the drop point into its connector over 2 seconds.
        newModuleObj.transform.parent = hovercraftModel.connectors[(int)partModulePosition].transform;

        // The completion callback on this object goes to OnSelectPartTransitionDidComplete, which
        // does nothing.
        iTween.MoveTo(newModuleObj, iTween.Hash("position", Vector3.zero,
                        "islocal", true,
                        "time", 2f,
                        "onComplete", "OnSelectPartTransitionDidComplete",
                        "onCompleteTarget", this.gameObject));

        iTween.RotateTo(newModuleObj, iTween.Hash("rotation", Vector3.zero,
                        "islocal", true,
                        "time", 2f));

        iTween.ScaleTo(newModuleObj, iTween.Hash("scale", Vector3.one,
                        "islocal", true,
                        "time", 2f));
		
	}

    void OnSelectPartTransitionDidComplete()
    {


    }
	

    /// <summary>
    /// Returns false at the first empty slot; a modules array with no entries gives true.
    /// </summary>
    private bool hovercraftModulesFilled()
    {
        HovercraftModel hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;

        foreach (Module module in hovercraftModel.modules)
        {
            if (module == null)
            {
                return false;
            }
        }

        return true;
    } 

    private IEnumerator Grabcompleted_EnterState()
    {
        yield return null;
    }


   /// <summary>
   /// Hovering a module stops the carousel, makes its crate glow and swaps the instructions text
   /// for the module's stats.
   /// </summary>
   private void GrabOnCursorEnter(GameObject objectHit) {
		
        cursorHit = objectHit;
        Module module = objectHit.GetComponent<Module>();
		
		if( module != null) {

             assemblyGameObjectList["Carousel"].GetComponent<PartCarousel>().stopRotation();

             // Assumes every Module hit sits directly under an object that has a CarouselObject,
             // whose crate has a WarehouseCrate.
             CarouselObject carouselObject = objectHit.transform.parent.GetComponent<CarouselObject>();
             carouselObject.crate.GetComponent<WarehouseCrate>().StartGlow();

            assemblyGameObjectList["InstructionsText"].SetActive(false);
            // The level is cast to int, so the label shows the type, a blank line, the level
            // number, a blank line and the world.
            string moduleStats = module.Type + "\n\n" + (int)module.level + "\n\n" + module.world;
            
			assemblyGameObjectList["ModuleStatsText"].SetActive(true);
            assemblyGameObjectList["StatsValue"].GetComponent<UILabel>().text = moduleStats;
            assemblyGameObjectList["ModuleIcon"].GetComponent<UISprite>().spriteName = module.Type.ToString();
        }
		
	}

    private void GrabOnCursorExit(GameObject objectHit) {

        cursorHit = null;
        Module module = objectHit.GetComponent<Module>();
        if (module != null)
        {

            // Compared by name; the carousel restarts and the glow stops only when no drag is in
            // progress, while the stats text is reset in every state.
            if (currentState.ToString() == GrabStates.Checkforgrab.ToString())
            {
                assemblyGameObjectList["Carousel"].GetComponent<PartCarousel>().startRotation();

                CarouselObject carouselObject = objectHit.transform.parent.GetComponent<CarouselObject>();
                carouselObject.crate.GetComponent<WarehouseCrate>().StopGlow();
            }

            
			assemblyGameObjectList["ModuleStatsText"].SetActive(false) ;
            assemblyGameObjectList["StatsValue"].GetComponent<UILabel>().text = string.Empty;
             assemblyGameObjectList["InstructionsText"].SetActive(true);

        }

    }  

    private void GrabOnCursorStay(GameObject objectHit) {

       

    }  

    private void GrabOnCursorGrab(GameObject objectGrabbed) {
		
        // Grabs are ignored while Released runs its timed return, because that sequence still uses
        // currGrabbedItem.
        if (objectGrabbed.GetComponent<Module>() != null && currentState.ToString() != GrabStates.Released.ToString())
        {

            currGrabbedItem = objectGrabbed;
            currentState = GrabStates.Grabbed;

            CarouselObject carouselObject = objectGrabbed.transform.parent.GetComponent<CarouselObject>();
            carouselObject.crate.GetComponent<WarehouseCrate>().StopGlow();

        }
		
	} 

    private void GrabOnCursorRelease(GameObject objectReleased) {
		
        if (objectReleased == currGrabbedItem)
        {

            // Off a panel, an item not already tied to a hovered slot is assigned the hovercraft's
            // free position, so releasing anywhere else still installs it; a slot chosen by an
            // earlier hover is kept.
            if (cursorHit == null || cursorHit.GetComponent<PanelEventListener>() == null)
            {
                if (!isReleasedOnPanel)
                {
                    partModulePosition = Singleton<Hovercraft>.Instance.getFreeModulePosition();
                    isReleasedOnPanel = true;
                }

                currentState = GrabStates.Released;
            }
         
        }
	}

    /// <summary>
    /// Raised by a panel when a module is released over it; the argument is not used, because
    /// partModulePosition was already set by OnPartHoverEnter.
    /// </summary>
    private void OnPartDropped(Hovercraft.ModulePositions modulePosition)
    {
        currentState = GrabStates.Released;

    }

    /// <summary>
    /// Builds the preview first, then marks the drop as a panel drop for this slot.
    /// </summary>
    private void OnPartHoverEnter(Hovercraft.ModulePositions modulePosition)
    {
        ModulePreview(modulePosition);
        isReleasedOnPanel = true;
        partModulePosition = modulePosition;

    }


    /// <summary>
    /// Only the preview is undone; isReleasedOnPanel and partModulePosition stay as the hover left
    /// them.
    /// </summary>
    private void OnPartHoverExit(Hovercraft.ModulePositions modulePosition)
    {
        if (existingModule != null) 
        {
            existingModule.SetActive(true);
        }
        
        Destroy(previewModule.gameObject);

    }
		
	public override void RenderMe (float sizefactor){}
}
