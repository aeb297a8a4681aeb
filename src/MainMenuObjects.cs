/*
 * Groups the main-menu scene objects and passes the StartMe, UpdateMe and RenderMe cycle on to
 * them. The character and hovercraft anchors are optional and skipped when unassigned. The cursor
 * and the settings controller must be set, and so must both animation sprites, which only receive
 * StartMe.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MainMenuObjects : MyMonoBehaviour
{
    public UIButton[] slots;
    public CharacterAnchor characterHolder;
    public HovercraftAnchor hovercraftHolder;
    public CursorControl cursor;
    public SettingsMenuButtonController settingMenuController;
    public Camera stateCamera;

    public MainMenuAnimationController animationSprite1, animationSprite2;

    public override void StartMe()
    {
        if (characterHolder != null)
        {
            characterHolder.StartMe();
        }
        if (hovercraftHolder != null)
        {
            hovercraftHolder.StartMe();
        }
        cursor.StartMe();
        // The sprites animate from their own OnEnable coroutines, so they get no UpdateMe or
        // RenderMe calls.
        animationSprite1.StartMe();
        animationSprite2.StartMe();
        settingMenuController.StartMe();
    }

    public override void UpdateMe()
    {
        if (characterHolder != null)
        {
            characterHolder.UpdateMe();
        }
        if (hovercraftHolder != null)
        {
            hovercraftHolder.UpdateMe();
        }
        cursor.UpdateMe();
        settingMenuController.UpdateMe();
    }

    public override void RenderMe(float sizeFactor)
    {
        if (characterHolder != null)
        {
            characterHolder.RenderMe(sizeFactor);
        }
        if (hovercraftHolder != null)
        {
            hovercraftHolder.RenderMe(sizeFactor);
        }
        cursor.RenderMe(sizeFactor);
        settingMenuController.RenderMe(sizeFactor);
    }

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }
}
