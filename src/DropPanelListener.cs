/*
 * Handles a module sprite dropped onto one hovercraft panel. It fetches a matching module and
 * removes any module already at that panel's position. It then starts the new module under the
 * cursor and tweens it onto the panel's connector over two seconds. The module is registered with
 * the hovercraft model only when the move tween completes.
 */
using UnityEngine;

#region Drop Panel Listener

public class DropPanelListener : MyMonoBehaviour {

    public Hovercraft.ModulePositions panelModulePosition;

    private HovercraftModel hovercraftModel;
    /// <summary>
    /// Holds the module from the latest drop until the tween callback registers it; a second drop
    /// before that callback reassigns it.
    /// </summary>
    private Module newModule;

    public override void StartMe()
    {
        hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    private void OnDrop(GameObject droppedObject)
    {
        ScrollSprite scrollSprite = droppedObject.GetComponent<ScrollSprite>();
        if (scrollSprite != null)
        {
            Debug.Log(scrollSprite.moduleType + " is dropped on " + panelModulePosition + " panel");
            newModule = ModuleManager.Instance.GetModules(scrollSprite.moduleWorld, scrollSprite.moduleType, scrollSprite.moduleLevel)[0];

            if (hovercraftModel.modules[(int)panelModulePosition] != null)
                Destroy(hovercraftModel.modules[(int)panelModulePosition].gameObject);
            
            // ScreenToWorldPoint treats z as distance from the camera, so the module appears 7
            // units in front of it at the cursor.
            Vector3 cursorPosition = new Vector3(InputController.Instance.CursorPosition.x, InputController.Instance.CursorPosition.y, 7.0f);

            newModule.gameObject.transform.position = Singleton<GameCamera>.Instance.MyCamera.ScreenToWorldPoint(cursorPosition);
            // Parenting first makes the local-space tweens to zero end exactly at the connector's
            // origin and orientation.
            newModule.transform.parent = hovercraftModel.connectors[(int)panelModulePosition].transform;

            iTween.MoveTo(newModule.gameObject, iTween.Hash(
                    "position", Vector3.zero,
                    "islocal", true,
                    "time", 2.0f,
                    "onComplete", "OnPartTransitionDidComplete",
                    "onCompleteTarget", this.gameObject
                )
            );

            iTween.RotateTo(newModule.gameObject, iTween.Hash(
                    "rotation", Vector3.zero,
                    "islocal", true,
                    "time", 2.0f
               )
            );
        }
    }

    private void OnPartTransitionDidComplete()
    {
        if (newModule != null)
        {
            hovercraftModel.AddModule(panelModulePosition, newModule);
        }
    }
}
#endregion Drop Panel Listener
