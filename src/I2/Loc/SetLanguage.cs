/*
 * Switches the active localization language to _Language, either on click or when ApplyLanguage is
 * called directly.
 */
using UnityEngine;

namespace I2.Loc
{
    [AddComponentMenu ("I2/Localization/SetLanguage")]
    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        void OnClick ()
        {
            ApplyLanguage ();
        }

        public void ApplyLanguage ()
        {
            // The language is set only when the manager reports it has that language; otherwise
            // the current one stays.
            if (LocalizationManager.HasLanguage (_Language, true))
            {
                LocalizationManager.CurrentLanguage = _Language;
            }
        }
    }
}
