/*
 * Waits for localization to initialise, then fills a Dropdown with the locale names in
 * AvailableLocales order and preselects the current locale. Each later choice sets SelectedLocale
 * by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class LocaleDropdown : MonoBehaviour
{
    private Dropdown dropdown;

    IEnumerator Start()
    {
        yield return LocalizationSettings.InitializationOperation;

        dropdown = GetComponent<Dropdown>();

        var options = new List<Dropdown.OptionData>();
        // Stays 0 when the current locale is not in the list.
        int selected = 0;
        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            var locale = LocalizationSettings.AvailableLocales.Locales[i];

            if (LocalizationSettings.SelectedLocale == locale)
                selected = i;

            options.Add(new Dropdown.OptionData(locale.name));
        }

        dropdown.options = options;
        dropdown.value = selected;

        // The listener is added after value is set, so the preselection does not change the
        // locale.
        dropdown.onValueChanged.AddListener(LocaleSelected);
    }

    private static void LocaleSelected(int index)
    {
        // The option index matches the locale index because the options were built in list order.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[index];
    }
}
