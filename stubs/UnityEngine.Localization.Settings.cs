// Stand-in for Unity's Localization package (UnityEngine.Localization.Settings): the locales the host
// sets up and the selected one.
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    public class Locale : ScriptableObject
    {
    }

    public class LocalesProvider
    {
        public List<Locale> Locales = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        public static AsyncOperation InitializationOperation { get; } = new AsyncOperation();
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static Locale SelectedLocale { get; set; }
    }
}
