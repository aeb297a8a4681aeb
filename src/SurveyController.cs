/*
 * Decides when to offer a survey and records the player's answer for the current save slot. The
 * state is a start count, the answer, and the date of a "later" answer; it is saved as
 * "count_answer_date" by ToString and restored by SetSurveyInformation. CheckForSurvey sets
 * showSurvey. HandleInput stores an answer, opens the survey link on Yes, and saves the selected
 * slot. Clear puts the state back to never-asked.
 */
using UnityEngine;
using System;

public class SurveyController : Singleton<SurveyController>
{
    private const string surveyUrl = "https://www.surveymonkey.com/s/WHS8PSG";
    public bool showSurvey = false;
    private int startedCount;
    private SurveyTypes surveyTaken;
    public string laterDate;

    public Survey surveyPrefab;
    private Survey survey;

    public enum SurveyTypes
    {
        FALSE,
        LATER,
        YES,
        NO,
    }

    public override void StartMe()
    {
        Clear();
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public void CheckForSurvey()
    {
        // The flag belongs to the slot being activated: another slot's survey must not show for it.
        showSurvey = false;
        // Once the answer is Yes or No, the count stops growing and the survey is never offered
        // again.
        if (!surveyTaken.Equals(SurveyTypes.NO) && !surveyTaken.Equals(SurveyTypes.YES))
        {
            startedCount++;
            // The survey is first offered on the third call, when the count goes from 2 to 3.
            if (startedCount > 2)
            {
                if (surveyTaken.Equals(SurveyTypes.FALSE))
                {
                    initSurvey();
                }
                if (surveyTaken.Equals(SurveyTypes.LATER))
                {
                    DateTime actualDate = DateTime.Now;
                    DateTime wantedDate = DateTime.Parse(laterDate);
                    // .Days counts whole days, so a Later answer makes the survey come back only
                    // after at least 8 full days.
                    if (actualDate.Subtract(wantedDate).Days > 7)
                    {
                        initSurvey();
                    }
                }
            }
        }
    }

    private void initSurvey()
    {
        showSurvey = true;
    }

    public void HandleInput(SurveyTypes inputType)
    {
        switch (inputType)
        {
            case (SurveyTypes.YES):
                Application.OpenURL(surveyUrl);
                break;
            case (SurveyTypes.NO):
                break;
            case (SurveyTypes.LATER):
                // This must be written before the save below, so the stored string carries the new
                // date that CheckForSurvey will parse later.
                laterDate = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
                break;
        }
        surveyTaken = inputType;
        // Saving straight away makes the answer persist; it needs SaverLoader's slots to exist.
        SaverLoader.Instance.SelectedSlot.Save();
    }

    public void SetSurveyInformation(string information)
    {
        // This expects at least three '_'-separated parts in the order written by ToString; fewer
        // parts throw IndexOutOfRangeException and non-numeric counts throw FormatException.
        string[] stringValues = information.Split('_');
        startedCount = Convert.ToInt32(stringValues[0]);
        surveyTaken = (SurveyTypes)Convert.ToInt32(stringValues[1]);
        laterDate = stringValues[2];
        Debug.Log(startedCount + " + " + surveyTaken + " + " + laterDate);
    }

    /// <summary>
    /// Because this is declared without override, only code that holds a SurveyController-typed
    /// reference gets this format.
    /// </summary>
    public string ToString()
    {
        string returnValue = string.Empty;
        returnValue += startedCount + "_";
        returnValue += (int)surveyTaken + "_";
        returnValue += laterDate;
        return returnValue;
    }

    public void Clear()
    {
        startedCount = 0;
        surveyTaken = SurveyTypes.FALSE;
        laterDate = "-1";
        showSurvey = false;
    }
}
