/*
 * Serves as the survey dialog's button handlers. Yes, No and Later each forward the matching
 * answer to SurveyController, which records it and saves the selected slot. Each then clears the
 * controller's showSurvey flag and deactivates this dialog; DestroyMe removes the dialog object
 * entirely.
 */
using UnityEngine;

public class Survey : MyMonoBehaviour
{
    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    private void OnButtonClick(SurveyController.SurveyTypes type)
    {
        Singleton<SurveyController>.Instance.HandleInput(type);
    }

    public void OnClickYes()
    {
        Singleton<SurveyController>.Instance.HandleInput(SurveyController.SurveyTypes.YES);
        Singleton<SurveyController>.Instance.showSurvey = false;
        // Deactivating rather than destroying leaves the object in place, so it can be shown
        // again.
        this.gameObject.SetActive(false);
    }
    public void OnClickNo()
    {
        Singleton<SurveyController>.Instance.HandleInput(SurveyController.SurveyTypes.NO);
        Singleton<SurveyController>.Instance.showSurvey = false;
        this.gameObject.SetActive(false);
    }
    public void OnClickLater()
    {
        Singleton<SurveyController>.Instance.HandleInput(SurveyController.SurveyTypes.LATER);
        Singleton<SurveyController>.Instance.showSurvey = false;
        this.gameObject.SetActive(false);
    }

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }
}
