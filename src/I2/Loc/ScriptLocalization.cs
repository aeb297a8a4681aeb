/*
 * Static shortcut that returns LocalizationManager's translation for a term key.
 */
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get ( string Term )
        {
            return Loc.LocalizationManager.GetTermTranslation (Term);
        }
    }

}
