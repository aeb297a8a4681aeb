/*
 * Runs the pitstop part choice. StartMe must run before Run: it picks and loads the part prefabs.
 * Run puts a spinning, enlarged clone of each prefab on its tray and then moves the hovercraft to
 * show an empty module position. SelectPart, called from PitstopPartButton on a drop, replaces the
 * module at that position and animates a copy of the part into place. It then removes the tray
 * clone, and when the animation ends the next empty position is chosen. With no empty position or
 * no clone left, the warehouse hovercraft is sent to the exit.
 */
using UnityEngine;

public class PitstopParts : MyMonoBehaviour
{      
	public PitstopDropReceiver pitstopDropReceiver;
	public GameObject moduleHighlightPrefab;
	public SelectionArrow selectionArrow;

	private GameObject moduleHighlightInstance;
	private GameObject moduleTransitionInstance;
    private GameObject[] parts;
    private int partClonesRemaining;
    public InteractionBlock interactionBlock;

	public GameObject[] partClones;
    public PitstopTray[] pitstopTrays;
    public GameObject[] hovercraftOrientations;
    public GameObject hovercraftExit;
    public Hovercraft.ModulePositions modulePosition;
    public float partScale = 0.3f;

	public override void StartMe()
    {
        // Four slots are used on the character's homeworld or when no Character exists. Elsewhere
        // there are only two.
        int numParts = 4;

        // Hide parts
        if (Singleton<Character>.hasInstance && RaceState.Level != Singleton<Character>.Instance.homeworld) {
            // The two remaining trays are lowered and the last two are hidden.
            numParts = 2;

            pitstopTrays[0].transform.position += 2.5f * Vector3.down;
            pitstopTrays[1].transform.position += 2.5f * Vector3.down;

            NGUITools.SetActive(pitstopTrays[2].gameObject, false);
            NGUITools.SetActive(pitstopTrays[3].gameObject, false);
        }

        // First three parts for the player
        int[] playerParts = { 0, 1, 2 };

        // Fisher-Yates shuffle the player parts
        for( int i = 0; i < 3; ++i) {
            int tmp = playerParts[i];
            // Random.Range with ints excludes the maximum, so it picks an index from i to 2. The
            // result is a random order of module types 0, 1 and 2.
            int randIndex = Random.Range(i, 3);
            playerParts[i] = playerParts[randIndex];
            playerParts[randIndex] = tmp;
        }

		// Load in the part prefabs
        parts = new GameObject[numParts];
        for (int i = 0; i < parts.Length; ++i ) {
            GameController.Worlds level = RaceState.Level;
            // A race level of All means there is no single world, so the pitstop's development
            // world is used.
            if( RaceState.Level == GameController.Worlds.All ) {
                level = PitstopState.developmentWorld;
            }

            ModuleManager.ModuleType moduleType;
            // Slots 0 to 2 get the three types in their shuffled order. With only two slots, one
            // of the three types is left out.
            if( i < 3 ) {
                moduleType = (ModuleManager.ModuleType)playerParts[i];
            } else {
                moduleType = (ModuleManager.ModuleType)Random.Range(0, 2 ); // Min Inclusive, Max exclusive, thus pick either gun or shield
            }
            

			// Only the first LEVEL_1 module returned for that world and type is used.
			parts[i] = Singleton<ModuleManager>.Instance.GetModules( level,
                                                          moduleType,
                                                          ModuleManager.Levels.LEVEL_1)[0].gameObject;
			parts[i].transform.parent = transform.root;
        }
	}

	public void Run()
    {
		// partClones, parts and pitstopTrays share the same slot index.
		partClones = new GameObject[parts.Length];
		partClonesRemaining = parts.Length;

		// Instantiate one instance of each part
		for (int i = 0; i < parts.Length; ++i) {
			GameObject partClone = Instantiate(parts[i],
                                               pitstopTrays[i].partPosition.transform.position,
                                               pitstopTrays[i].partPosition.transform.rotation)
                                                    as GameObject;

            // Change visual things about it
			ConfigurePart(i, partClone);

            // Keep track of it
			partClones[i] = partClone;
		}

        SelectModulePosition();
	}

    private void SelectModulePosition() {
        // Select the next available module position
        int candidateModulePosition = -1;
        // Every empty position overwrites the candidate, so the last empty one in enum order wins.
        // If positions 0 and 2 are empty, 2 is chosen.
        foreach (Hovercraft.ModulePositions candidate in System.Enum.GetValues(typeof (Hovercraft.ModulePositions))) {
            // Modules is indexed by the enum's integer value.
            if (Hovercraft.Instance.Modules[(int)candidate] == null) {
                candidateModulePosition = (int)candidate;
            }
        }

        // Found no positions? With no slot or no part left the craft leaves, as a full craft does in
        // WarehouseHovercraft.AddModule.
        if (candidateModulePosition == -1 ||
            partClonesRemaining == 0) {
            FindObjectOfType<WarehouseHovercraft>().MoveToExit();
            return;
        }

        // The button drop code reads this field as the target of SelectPart.
        modulePosition = (Hovercraft.ModulePositions)candidateModulePosition;

        MoveHovercraftToModulePosition();
    }

    void OnDisable()
    {
        // Both helper objects created during the pitstop are removed when this component is
        // disabled.
        Destroy(moduleHighlightInstance);
        Destroy(moduleTransitionInstance);
    }

    private void MoveHovercraftToModulePosition()
    {
        if (moduleHighlightInstance != null)
        {
            Destroy(moduleHighlightInstance);
        }

        // Any previous highlight is destroyed first, so at most one exists.
        moduleHighlightInstance = Instantiate(moduleHighlightPrefab) as GameObject;

		// The highlight is parented to the target connector and zeroed locally, so it sits exactly
		// on that connector.
		moduleHighlightInstance.transform.parent =
            	Hovercraft.Instance.HoverCraftModelObj.
                	connectors[(int)modulePosition].transform;
		moduleHighlightInstance.transform.localPosition = Vector3.zero;
		moduleHighlightInstance.transform.localRotation = Quaternion.identity;

		// SetLayer applies the layer to the whole hierarchy. The hovercraft goes to layer 1, the
		// same layer as the tray parts, and the character goes to layer 0.
		NGUITools.SetLayer(Hovercraft.Instance.gameObject, 1);
		if( Singleton<Character>.hasInstance ) {
			NGUITools.SetLayer(Character.Instance.gameObject, 0);
		}

        // The arrow ends at the chosen connector; the buttons set its start.
        selectionArrow.end = Hovercraft.Instance.HoverCraftModelObj.
                									connectors[(int)modulePosition].gameObject;

        // Move the hovercraft through its mover, which sets the craft to its own place every frame.
        GameObject mover = FindObjectOfType<WarehouseHovercraft>().gameObject;
        float moveTime = 0.5f;
        // The move takes 0.5 s and the rotation 2 s. The rotation's completion callback goes to
        // OnFinishedRotate, which does nothing.
        iTween.MoveTo(mover,
                      iTween.Hash("position", hovercraftOrientations[(int)modulePosition].transform.position,
                                  "time", moveTime));

        Quaternion rot = hovercraftOrientations[(int)modulePosition].transform.rotation;

        float rotateTime = 2.0f;
        iTween.RotateTo(mover,
                        iTween.Hash("rotation", rot.eulerAngles,
                                     "time", rotateTime,
                                     "onComplete", "OnFinishedRotate",
                                     "onCompleteTarget", this.gameObject));
    }

    private void OnFinishedRotate()
    {

    }

	/// <summary>
	/// The modulePosition parameter hides the field of the same name, and slotID indexes both the
	/// prefabs and the clones.
	/// </summary>
	public void SelectPart(Hovercraft.ModulePositions modulePosition, int slotID)
    {
        Debug.Log( "SelectPart " + slotID );

        // Remove the current module
        if (Hovercraft.Instance.Modules[(int)modulePosition] != null)
        {
            // The old module is destroyed before AddModule so the slot holds only the new one.
            Destroy(Hovercraft.Instance.Modules[(int)modulePosition].gameObject);
        }

        // Add the new module, one of the selected parts
        Module nextModule = Instantiate(SelectedPartPrefab(slotID).GetComponent<Module>()) as Module;
        Hovercraft.Instance.AddModule(modulePosition, nextModule);

		// Move the selected part to the hovercraft
		Vector3 targetPosition = partClones[slotID].transform.position;
		Quaternion targetRotation = Hovercraft.Instance.Modules[(int)modulePosition].transform.rotation;
		Quaternion currentRot = partClones[slotID].transform.rotation;

		// The 2.5-second block outlasts the 2-second move and rotate tweens below.
		interactionBlock.DisableEventsForDuration(2.5f);

		// This transition copy starts where the tray clone is and is parented under the new
		// module. The local move to zero then brings it onto the module.
		moduleTransitionInstance = Instantiate(SelectedPartPrefab(slotID), targetPosition, currentRot) as GameObject;
		moduleTransitionInstance.transform.parent = Hovercraft.Instance.Modules[(int)modulePosition].transform;

		NGUITools.SetLayer(moduleTransitionInstance, 1);

        float moveTime = 2.0f;
		// When the move ends, OnSelectPartTransitionDidComplete removes the copy and picks the
		// next empty position.
		iTween.MoveTo(moduleTransitionInstance, iTween.Hash("position", Vector3.zero,
		                                                    "islocal", true,
		                            "time", moveTime,
		                            "onComplete", "OnSelectPartTransitionDidComplete",
		                            "onCompleteTarget", this.gameObject));

		float rotateTime = 2.0f;
		iTween.RotateTo(moduleTransitionInstance, iTween.Hash("rotation", targetRotation.eulerAngles,
		                                                      "time", rotateTime));

        // Since we've placed a part onto the hovercraft, we can get rid of our clone
        RemovePartClone(slotID);
    }

	private void OnSelectPartTransitionDidComplete()
    {
		Destroy(moduleTransitionInstance);
        SelectModulePosition();
	}

    private void RemovePartClone(int slotID) {
        // Retracting the tray and counting down partClonesRemaining lets SelectModulePosition end
        // the pitstop when no parts are left.
        pitstopTrays[slotID].Retract();
		Destroy(partClones[slotID]);
        partClonesRemaining--;	
    }

    public GameObject SelectedPartPrefab(int slot) {
        // Mathf.Repeat wraps the slot into range: slot 5 with 4 parts gives 1, and -1 gives 3.
        return parts[(int)Mathf.Repeat(slot, parts.Length)];
    }
    public GameObject SelectedPartSlot(int slot) {
        return pitstopTrays[slot].partPosition;
    }

    public GameObject SelectedPartClone(int slot) {
        return partClones[slot];
    }

    public int GetPartsLeft() {
        return partClonesRemaining;
    }

    private void ConfigurePart(int partIndex, GameObject part)
    {
        // Part animations
        float time = 5.0f;
        float axis = 1.0f;
        // Odd slots spin the opposite way to their neighbours.
        if( partIndex % 2 == 1 ) {
            axis = -1.0f;
        }

        // Any earlier tween on the part is stopped so only this looping spin runs.
        iTween.Stop(part);
		// iTween's RotateBy amounts are whole turns, so this is one full turn about world y every
		// 5 s, repeated.
		iTween.RotateBy(part,
			iTween.Hash ("y", axis,
			             			"time", time,
			             			"space", "World",
			             			"looptype", iTween.LoopType.loop,
			             			"easeType", iTween.EaseType.linear));
		
		part.transform.parent = transform;
        // The scale is multiplied rather than set, so it keeps the prefab's own proportions.
        part.transform.localScale = partScale * part.transform.localScale;
		part.collider.enabled = true;

        if( part.gameObject.GetComponent<BoxCollider>() != null ) {
            // The collider is doubled so the small part is easier to grab. The button undoes this
            // after a successful drop.
            part.gameObject.GetComponent<BoxCollider>().size *= 2;
        } else if ( part.gameObject.GetComponent<SphereCollider>() != null ) {
            part.gameObject.GetComponent<SphereCollider>().radius *= 2;
        }
		
		// The part is tagged UIScreen and put on layer 1, the same layer used for the hovercraft
		// during the pitstop.
		part.tag = "UIScreen";
		NGUITools.SetLayer(part, 1);
    }

	public override void RenderMe(float sizefactor)
	{
	}
	
	public override void UpdateMe()
    {

	}
}
