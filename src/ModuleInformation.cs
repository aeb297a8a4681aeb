/*
 * Drives the module detail popup for a selected scroll sprite. Showing a module stores the module
 * and sprite, freezes the scroll view's spring panel, shows the overlay and reparents the sprite
 * under this popup. The sprite's status then picks one of three layouts: buy with NO and YES, too
 * expensive with OK, or not available with level info and OK. The left button always closes. The
 * right button buys or closes according to the same status. Closing restores the sprite's parent,
 * collider and panel, and a purchase also raises OnModuleBoughtEvent with the sprite.
 */
using UnityEngine;
using I2.Loc;

#region Module Information

public class ModuleInformation : MyMonoBehaviour {

    public UIWidget moduleInformation;
    public UILabel textContent;
    public UISprite price;
    public Studs studs;
    public UISprite backgroundOverlay;
    public UISprite leftButton;
    public UISprite rightButton;
    public SetModuleLevels moduleLevels;

    /// <summary>
    /// Set only by OnShowModuleInfo; closing, buying and both buttons dereference them, so none of
    /// those may run before a module has been shown.
    /// </summary>
    private Module currModule;
    private ScrollSprite currScrollSprite;
    /// <summary>
    /// Saved original parents, so the sprite and the studs counter can be moved back when the popup
    /// closes.
    /// </summary>
    private Transform currScrollSpriteParent;
    private Transform studsParent;

    public delegate void OnModuleBoughtDelegate(ScrollSprite scrollSprite);
    /// <summary>
    /// Raised last in OnModuleBought, after the popup has already been closed and the sprite
    /// returned to its list.
    /// </summary>
    public static event OnModuleBoughtDelegate OnModuleBoughtEvent;

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {

    }

    public override void RenderMe(float sizefactor)
    {

    }

    private void OnEnable()
    {
        ScrollSprite.OnShowModuleInfo += OnShowModuleInfo;
        ScrollSprite.DeactivateModulePurchase += DeactivateModuleInformation;

        // Buttons are optional; a missing one is simply not wired, and OnDisable mirrors the same
        // checks when unsubscribing.
        if (leftButton != null)
            UIEventListener.Get(leftButton.gameObject).onClick += OnLeftButtonClick;
        if (rightButton != null)
            UIEventListener.Get(rightButton.gameObject).onClick += OnRightButtonClick;
    }
    
    private void OnDisable()
    {
        ScrollSprite.OnShowModuleInfo -= OnShowModuleInfo;
        ScrollSprite.DeactivateModulePurchase -= DeactivateModuleInformation;

        if (leftButton != null)
            UIEventListener.Get(leftButton.gameObject).onClick -= OnLeftButtonClick;
        if (rightButton != null)
            UIEventListener.Get(rightButton.gameObject).onClick -= OnRightButtonClick;
    }

    public void OnShowModuleInfo(Module module, ScrollSprite scrollSprite)
    {
        currModule = module;
        currScrollSprite = scrollSprite;

        // The panel's mDisablePanel flag stays set while the popup is open and is cleared again in
        // DeactivateModuleInformation.
        SpringPanel springPanel = currScrollSprite.scrollView.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.mDisablePanel = true;
        }

        backgroundOverlay.gameObject.SetActive(true);
        moduleInformation.gameObject.SetActive(true);

        currScrollSpriteParent = currScrollSprite.transform.parent;
        // Disabling the collider stops further clicks or drags on the sprite while it sits in the
        // popup, and MarkParentAsChanged tells NGUI that its parent changed.
        currScrollSprite.GetComponent<BoxCollider>().enabled = false;
        currScrollSprite.transform.parent = this.transform;
        NGUITools.MarkParentAsChanged(currScrollSprite.gameObject);

        // Statuses without a case, such as BOUGHT, get the overlay and the popup but no layout.
        switch (scrollSprite.moduleStatus)
        {
            case ModuleManager.ModuleStatus.BUYABLE:
                ModulePurchase();
                break;
            case ModuleManager.ModuleStatus.TOO_EXPENSIVE:
                ModuleExpense();
                break;
            case ModuleManager.ModuleStatus.NOT_AVAILABLE:
                ModuleNotAvailable();
                break;
        }
    }

    private void ModulePurchase()
    {
        price.gameObject.SetActive(true);

        price.GetComponentInChildren<UILabel>().text = ModuleManager.Instance.GetModulePrice(currModule).ToString();
        textContent.fontSize = 30;
        textContent.text = ScriptLocalization.Get("BUY MODULE");

        leftButton.gameObject.SetActive(true);
        leftButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Get("NO");
        rightButton.gameObject.SetActive(true);
        rightButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Get("YES");

        // Only the buy and too-expensive layouts move the studs counter into the popup and save
        // its parent here.
        studsParent = studs.transform.parent;
        studs.transform.parent = this.transform;
        NGUITools.MarkParentAsChanged(studs.gameObject);
    }

    private void ModuleExpense()
    {
        price.gameObject.SetActive(true);
        price.GetComponentInChildren<UILabel>().text = ModuleManager.Instance.GetModulePrice(currModule).ToString();
        textContent.fontSize = 30;
        textContent.text = ScriptLocalization.Get("COLLECT STUDS");

        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        rightButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Get("OK");

        studsParent = studs.transform.parent;
        studs.transform.parent = this.transform;
        NGUITools.MarkParentAsChanged(studs.gameObject);
    }

    private void ModuleNotAvailable()
    {
        price.gameObject.SetActive(false);
        textContent.fontSize = 30;
        // The leading newline shifts the message down one line, since no price is shown in this
        // layout.
        textContent.text = "\n" + ScriptLocalization.Get("UPGRADE MODULE");

        // Fills the level display from the sprite's module level, type and world before showing
        // it.
        moduleLevels.setModuleLevels(currScrollSprite.moduleLevel, currScrollSprite.moduleType, currScrollSprite.moduleWorld);
        moduleLevels.gameObject.SetActive(true);
        
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        rightButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Get("OK");
    }

    public void DeactivateModuleInformation()
    {
        moduleInformation.gameObject.SetActive(false);
        backgroundOverlay.gameObject.SetActive(false);
        currScrollSprite.GetComponent<BoxCollider>().enabled = true;
        currScrollSprite.transform.parent = currScrollSpriteParent;
        NGUITools.MarkParentAsChanged(currScrollSprite.gameObject);
        moduleLevels.gameObject.SetActive(false);
        
        // studsParent can remain from an earlier popup, so the parent check skips the move when
        // the studs already sit there, as after a not-available popup.
        if (studsParent != null && studsParent != studs.transform.parent)
        {
            studs.transform.parent = studsParent;
            NGUITools.MarkParentAsChanged(studs.gameObject);
        }

        // Re-enables the spring panel that OnShowModuleInfo froze.
        SpringPanel springPanel = currScrollSprite.scrollView.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.mDisablePanel = false;
        }
    }

    /// <summary>
    /// The order is: mark the sprite BOUGHT, let ModuleManager buy, then refresh the counter from
    /// the saved slot's studs so it shows the balance after payment.
    /// </summary>
    public void OnModuleBought()
    {
        SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BUY);
        currScrollSprite.updateModuleStatus(ModuleManager.ModuleStatus.BOUGHT);
        ModuleManager.Instance.BuyModule(currModule);
        studs.updateStuds(SaverLoader.Instance.SelectedSlot.Studs);
        DeactivateModuleInformation();
        if (OnModuleBoughtEvent != null)
            OnModuleBoughtEvent(currScrollSprite);
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
        currScrollSprite.deselectSprite();
        DeactivateModuleInformation();
    }

    public void OnLeftButtonClick(GameObject go)
    {
        OnClose();
    }

    public void OnRightButtonClick(GameObject go)
    {
        // Status is read at click time; a status without a case, such as BOUGHT, makes the click
        // do nothing.
        switch (currScrollSprite.moduleStatus)
        {
            case ModuleManager.ModuleStatus.BUYABLE:
                OnModuleBought();
                break;
            case ModuleManager.ModuleStatus.TOO_EXPENSIVE:
                OnClose();
                break;
            case ModuleManager.ModuleStatus.NOT_AVAILABLE:
                OnClose();
                break;
        }
    }
}

#endregion Module Information
