/*
 * Drives one slot of a character picker whose eight stage models sit in StageState.loadedmodels at
 * index homeworld + 4 * gender. Hovering grows any model that is not the current pick. Clicking a
 * slot fills the stats text, shows a close-up character, and stops every model's spin so that only
 * the picked one spins at the larger scale. The slot's world and gender are then copied onto the
 * continue button's own NewCharacterSelected. Once the static characterSelectedOrNot is set, a
 * click on that button replaces the live Character and hands control to the stage state.
 */
using System;
using I2.Loc;
using System.Collections;
using UnityEngine;

public class NewCharacterSelected : ButtonProgress
{
    public override void OnEnter()
    {
        Debug.Log(this.selectedHomeworld + "  " + (int)this.selectedHomeworld);
        Debug.Log("enter");
        // The current pick is skipped so hovering never regrows it; with homeworld 2 and gender 1
        // the index is 2 + 4 * 1 = 6.
        if ((int)this.selectedHomeworld + 4 * (int)this.selectedGender != NewCharacterSelected.selectedIndex)
        {
            GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[(int)this.selectedHomeworld + 4 * (int)this.selectedGender];
            iTween.ScaleTo(model, new Vector3(1.8f, 1.8f, 1.8f), 1f);
        }
    }

    public override void OnExit()
    {
        // Returns a hovered model to the 1.5 rest scale also used by the click reset, again
        // leaving the current pick at 1.8.
        if ((int)this.selectedHomeworld + 4 * (int)this.selectedGender != NewCharacterSelected.selectedIndex)
        {
            GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[(int)this.selectedHomeworld + 4 * (int)this.selectedGender];
            iTween.ScaleTo(model, new Vector3(1.5f, 1.5f, 1.5f), 1f);
        }
    }

    public void OnClick()
    {
        // The continue button carries the Button tag and proceeds only after some slot has set
        // characterSelectedOrNot.
        if (base.gameObject.tag == "Button")
        {
            if (NewCharacterSelected.characterSelectedOrNot)
            {
                this.FinishedLoading();
            }
        }
        else
        {
            TextMesh statsHeader = (TextMesh)GameObject.Find("StatsHeader").GetComponent(typeof(TextMesh));
            statsHeader.text = this.textHeader;
            TextMesh statsBody = (TextMesh)GameObject.Find("StatsBody").GetComponent(typeof(TextMesh));
            statsBody.text = this.textBody;
            Color color = this.continueButton.renderer.material.color;
            color.a = 255f;
            this.continueButton.renderer.material.color = color;
            Debug.Log("selected" + this.selectedHomeworld);
            NewCharacterSelected.selectedIndex = (int)this.selectedHomeworld + 4 * (int)this.selectedGender;
            // Only one close-up exists at a time: the previous one is destroyed before the new
            // stage character is placed under closeUpCharacterHolder.
            if (NewCharacterSelected.closeUpCharacter != null)
            {
                UnityEngine.Object.Destroy(NewCharacterSelected.closeUpCharacter.gameObject);
            }
            NewCharacterSelected.closeUpCharacter = CharacterManager.Instance.GetStageCharacter(this.selectedHomeworld, this.selectedGender);
            NewCharacterSelected.closeUpCharacter.StartMe();
            if (NewCharacterSelected.closeUpCharacter != null)
            {
                NewCharacterSelected.closeUpCharacter.transform.parent = this.closeUpCharacterHolder.transform;
                NewCharacterSelected.closeUpCharacter.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
                NewCharacterSelected.closeUpCharacter.transform.localPosition = new Vector3(-23.5f, 10.5f, -3f);
                NewCharacterSelected.closeUpCharacter.transform.Rotate(0f, -90f, 0f);
            }
            // The continue button reads these two fields in AcceptCharacterAndContinue, so they
            // must match the last slot clicked.
            this.continueButton.GetComponent<NewCharacterSelected>().selectedHomeworld = this.selectedHomeworld;
            this.continueButton.GetComponent<NewCharacterSelected>().selectedGender = this.selectedGender;
            NewCharacterSelected.characterSelectedOrNot = true;
            // Resets all eight models, two genders by four worlds, to a still pose at rest scale
            // before the pick is singled out.
            for (int i = 0; i < 8; i++)
            {
                GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[i];
                this.spin = model.GetComponent<Spin>();
                this.spin.rotationsPerSecond = new Vector3(0f, 0f, 0f);
                iTween.ScaleTo(model, new Vector3(1.5f, 1.5f, 1.5f), 1f);
                model.transform.localRotation = Quaternion.identity;
                model.transform.Rotate(0f, -90f, 0f);
            }
            GameObject selectedModel = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[(int)this.selectedHomeworld + 4 * (int)this.selectedGender];
            this.spin = selectedModel.GetComponent<Spin>();
            this.spin.rotationsPerSecond = new Vector3(0f, 0.3f, 0f);
            iTween.ScaleTo(selectedModel, new Vector3(1.8f, 1.8f, 1.8f), 1f);
        }
    }

    public override void FinishedLoading()
    {
        base.StartCoroutine(this.AcceptCharacterAndContinue());
    }

    private IEnumerator AcceptCharacterAndContinue()
    {
        // The old Character is destroyed immediately and a frame passes before GetCharacter, so
        // layer 0 and StartMe are applied to the new Character.Instance with no old instance left.
        if (Character.hasInstance)
        {
            UnityEngine.Object.DestroyImmediate(Character.Instance.gameObject);
        }
        yield return new WaitForEndOfFrame();

        CharacterManager.Instance.GetCharacter(this.selectedHomeworld, this.selectedGender);
        NGUITools.SetLayer(Character.Instance.gameObject, 0);
        Character.Instance.StartMe();

        // A second frame passes before the stage state switches to its target.
        yield return new WaitForEndOfFrame();

        // The STAGE entry of the state list is cast to StageState; a different state there yields
        // null here.
        StageState stageState = Singleton<GameController>.Instance.states[(int)GameController.States.STAGE] as StageState;
        stageState.GoToTargetStateWhenCharacterSelected();
        yield break;
    }

    public string textHeader = "BIO: ";
    public string textBody = "BodyText ";
    public GameController.Worlds selectedHomeworld;
    public GameController.Gender selectedGender;
    public Texture[] panelTextures;
    public GameObject continueButton;
    public static bool characterSelectedOrNot;
    public GameObject closeUpCharacterHolder;
    public static StageCharacter closeUpCharacter;
    public Spin spin;
    /// <summary>
    /// -1 matches no index in 0..7, so before any pick every model reacts to hover; selectedIndex,
    /// characterSelectedOrNot and closeUpCharacter are shared by every slot.
    /// </summary>
    public static int selectedIndex = -1;
}
