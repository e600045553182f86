// Stand-in for the EasyStorage library (not served): a small working replacement that saves real
// files. Its settings; the stand-in shows no prompts, so it has no text to translate.
namespace EasyStorage
{
    /// <summary>
    /// A language of the device prompts.
    /// </summary>
    public enum Language
    {
        /// <summary>English.</summary>
        English
    }

    /// <summary>
    /// Settings shared by all save devices.
    /// </summary>
    public static class EasyStorageSettings
    {
        /// <summary>
        /// Sets the languages of the device prompts. The stand-in shows none, so this keeps nothing.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }
}
