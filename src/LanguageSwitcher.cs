/*
 * Keyboard shortcuts for switching language and toggling unlocks while running. Each frame, the
 * first matching letter key in the else-if chain sets one language, so two letters pressed in the
 * same frame apply only the earlier one. Tab is checked separately and toggles characters and
 * hovercrafts between all unlocked and only the first.
 */
using UnityEngine;

public class LanguageSwitcher : MonoBehaviour
{
    /// <summary>
    /// Starts false whatever the managers' saved status is, so the first Tab always applies the
    /// all-unlocked status.
    /// </summary>
    private bool allUnlocked = false;
	// Use this for initialization
	private void Start () 
	{
	
	}
	
	// Update is called once per frame
	private void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Q ))
		{
            SwitchLanguage("English (United States)");
		}
        else if (Input.GetKeyDown(KeyCode.W))
        {
            SwitchLanguage("Chinese (Simplified)");
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            SwitchLanguage("Japanese");
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            SwitchLanguage("French (France)");
        }
        else if (Input.GetKeyDown(KeyCode.T))
        {
            SwitchLanguage("Italian (Standard)");
        }
        else if (Input.GetKeyDown(KeyCode.Y))
        {
            SwitchLanguage("Spanish (Spain)");
        }
        else if (Input.GetKeyDown(KeyCode.U))
        {
            SwitchLanguage("German (Germany)");
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            SwitchLanguage("Korean");
        }
        else if (Input.GetKeyDown(KeyCode.O))
        {
            SwitchLanguage("Russian (Russia)");
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            SwitchLanguage("Danish");
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            SwitchLanguage("Portuguese (Portugal)");
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            SwitchLanguage("Dutch");
        }

        // A separate if, so Tab still works in the same frame as a language key.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            Unlock();
        }
    }

    void Unlock()
    {
        if (!allUnlocked)
        {
            allUnlocked = true;
            // Both managers get four dash-separated flags; the toggle alternates all true with
            // only the first true.
            Singleton<CharacterManager>.Instance.SetAllCharactersStatus("true-true-true-true");
            Singleton<ModuleManager>.Instance.setAllHovercraftsStatus("true-true-true-true");
        }
        else
        {
            allUnlocked = false;
            Singleton<CharacterManager>.Instance.SetAllCharactersStatus("true-false-false-false");
            Singleton<ModuleManager>.Instance.setAllHovercraftsStatus("true-false-false-false");
        }


    }

	public void SwitchLanguage(string Language)
	{
        // Sets the name directly, without the HasLanguage check that SetLanguage makes.
        I2.Loc.LocalizationManager.CurrentLanguage = Language;
	    Debug.Log("Change Language to  "+ Language);
	}
}
